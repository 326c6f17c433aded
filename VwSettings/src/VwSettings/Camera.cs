/*
 * Holds what is needed to reach one camera: its model, IP address, login and VosVersion. The
 * single constructor sets all five, and plain properties store later changes without any checks.
 */
using System;
namespace VwSettings
{
  public class Camera
  {
    #region Propereties

    public string Model
    {
      get { return _model; }
      set
      {
        _model = value;
      }
    }

    public string Ip
    {
      get { return _ip; }
      set
      {
        _ip = value;
      }
    }

    public VosVersion Version
    {
      get { return _version; }
      set
      {
        _version = value;
      }
    }

    public string UserName
    {
      get { return _userName; }
      set{_userName = value;}
    }
    public string Password
    {
      get { return _password; }
      set { _password = value; }
    }
    #endregion

    #region Fields
    private string _model;
    private string _ip;
    /// <summary>
    /// The only constructor always overwrites this initializer and the password one, so neither
    /// default ever shows; a null argument is stored as null.
    /// </summary>
    private string _userName = "admin";
    private string _password = "admin";
    private VosVersion _version;
    #endregion

    #region Constructor

    public Camera(string model, string ip, string username, string password, VosVersion version)
    {
      _model = model;
      _ip = ip;
      _version = version;
      _userName = username;
      _password = password;
    }

    #endregion

  }
}

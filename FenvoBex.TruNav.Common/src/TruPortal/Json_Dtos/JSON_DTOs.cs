/*
 * Plain data holders with lower-case member names for credentials, device events, persons, custom
 * person data, devices, readers, doors, login details and a session key. None of them calls
 * another; they hold values and, in most cases, format themselves as text through ToString. The
 * only derived value is Event's DateTime, which is computed from its timestamp field on each read.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace FenvoBex.TruNav.Common.TruPortal.Json_Dtos {
  //
  // Credentials
  //
  public class Credentials  {
    public int id {get; set;}
    public int personId {get; set;}
    public string cardNumber {get; set;}
    public int issueCode {get; set;}
    public int pin {get; set;}
    public string activeFrom {get; set;}
    public string activeTo {get; set;}
    public bool antipassbackExcmpt {get; set;}
    public bool extendedAccess { get; set; }
    public List<int> accessLevels {get; set;}
  }

  //
  // Device Event
  //
  public class Event  {
    public int id { get; set; }
    public int type { get; set; }
    public string description { get; set; }
    public int personId { get; set; }
    public string personName { get; set; }
    public int deviceId { get; set; }
    public string deviceName { get; set; }

    /// <summary>
    /// Gives the description alone when personName is null or empty, and otherwise appends the name
    /// in brackets, e.g. "Access granted" with name "A" gives "Access granted [A]".
    /// </summary>
    public override string ToString() {
      if (!string.IsNullOrEmpty(personName)){
        return string.Format("{0} [{1}]", description, personName);
      }
			return description;
    }

    /// <summary>
    /// A public field rather than a property, counted in seconds from 1970-01-01 UTC.
    /// </summary>
    public long timestamp;

    /// <summary>
    /// Adds timestamp seconds to the UTC epoch, so 86400 gives 1970-01-02 00:00 UTC and negative
    /// values give earlier dates; AddSeconds throws ArgumentOutOfRangeException if the result falls
    /// outside the DateTime range.
    /// </summary>
    public DateTime DateTime {
      get {
        DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return epoch.AddSeconds(timestamp);
      }
    }
  }

  //
  // Person
  //
  public class Person  {
    public int id {get; set;}
    public string firstname {get; set;}
    public string middlename {get; set;}
    public string lastname {get; set;}

    /// <summary>
    /// Middlename is left out, and a null part formats as empty, so lastname "X" with a null
    /// firstname gives "X, ".
    /// </summary>
    public override string ToString(){
			return string.Format("{0}, {1}", lastname, firstname);
		}
  }

  //
  // Person Custom Data
  //
  public class CustomPersonData  {
    /// <summary>
    /// Nullable, so a null id appends nothing and ToString prints "  id: " followed by the line
    /// break.
    /// </summary>
    public int? id;
    public string data;

    public override string ToString() {
			StringBuilder sb = new StringBuilder();
			  sb.Append("class CustomPersonData {\n");
				sb.Append("  id: ").Append(id).Append("\n");
        sb.Append("  data: ").Append(data).Append("\n");
			  sb.Append("}\n");
        
				return sb.ToString();
		}
  }

  //
  // Access Device
  //
  public class Device  {
    public int id { get; set; }
    public string name { get; set; }
    public override string ToString() {
      return name;
    }
  }

    //
    // Reader
    //
    public class Reader
    {
        public int doorId { get; set; }
        public string direction { get; set; }
        public int id { get; set; }
        public string name {get; set;}
        
        public override string ToString()
        {
            return name;
        }
    }

    //
    // Door
    //
    public class Door {
        public int id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Free text rather than an enum value, so ToString shows it exactly as stored, as "name -
        /// state".
        /// </summary>
        public string state { get; set; }
        public bool readerTamper { get; set; }
        public bool rteTamper { get; set; }
        public bool auxTamper { get; set; }

        public override string ToString() {
            return string.Format("{0} - {1}", this.name, this.state);
        }
    }
    
    //
    // Authentication
    //
    public class Authentication {
        public string username;
        public string password;
    }

    //
    // Session Key
    //
    public class SessionKey {
        public string sessionKey;
    }
}

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Lists the access-control panels found on the network; the selected ones are added when the
    /// user presses Add. Panels need no device filter, so its buttons are hidden.
    /// </summary>
    public class FormAccessControlPanelsDiscovered : FormDevicesDiscovered
    {
        public FormAccessControlPanelsDiscovered()
        {
            toolStripButtonShowDevices.Visible = false;
            toolStripButtonShowCameras.Visible = false;
            toolStripButtonShowNetworkSwitches.Visible = false;
        }
    }
}

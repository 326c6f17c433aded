/*
 * Declares four empty classes for intrusion detection doors, panels, panel folders and windows.
 */
namespace FenvoBex.TruNav.Common.Dtos.Intrusion_Detection {
  public class IntrusionDetectionDoor {
  }
  public class IntrusionDetectionPanel { 
  }
  public class IntrusionDetectionPanelFolder {
  }
  public class IntrusionDetectionWindow {
  }
}

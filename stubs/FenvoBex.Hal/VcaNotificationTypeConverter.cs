// Stand-in for the device layer FenvoBex.Hal's VcaNotificationTypeConverter: the text of a video analytics event type.
namespace FenvoBex.Hal
{
    public static class VcaNotificationTypeConverter
    {
        public static string GetDisplayText(NotificationType value)
        {
            return EnumText.GetDisplayText(value);
        }
    }
}

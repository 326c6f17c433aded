/*
 * Declares a public class that has no fields, methods or behavior.
 */
namespace FenvoBex.TruNav.Common
{
    public class JoystickFacade
    {
    }
}

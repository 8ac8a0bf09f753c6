/*
 * Carries one flag, MenuEnabled, which starts true unless set.
 */
namespace Dorvodor.Hds.Shell.Entities
{
    public class MenuEnabledMessage
    {
        public bool MenuEnabled { get; set; } = true;
    }
}

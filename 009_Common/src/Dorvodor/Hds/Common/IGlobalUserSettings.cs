/*
 * Contract for persisting shared settings, with Save as its only member.
 */
namespace Dorvodor.Hds.Common
{
    public interface IGlobalUserSettings
    {
        void Save();
    }
}

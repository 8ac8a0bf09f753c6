namespace Dorvodor.Xvds
{
    /// <summary>
    /// Identifies a module by its ECU and application location, the same for a live module and a
    /// recorded one.
    /// </summary>
    public class ModuleDescriptor
    {
        public ModuleDescriptor(int ecuId, int moduleId)
        {
            UniqueId = ecuId + "-" + moduleId;
        }

        public string UniqueId { get; }
    }
}

/*
 * Bundles the module to connect, its OEM configuration and a completion callback into one
 * immutable object. All three are readonly and exposed as given, and none is null-checked.
 */
using System;
using Dorvodor.Xvds;

internal class ModuleConnectionContext
{
    private readonly Action completed;
    private readonly OemConfiguration configuration;
    private readonly IXvdsModule module;

    public ModuleConnectionContext(IXvdsModule module, OemConfiguration configuration, Action completed)
    {
        this.module = module;
        this.configuration = configuration;
        this.completed = completed;
    }

    public Action Completed { get { return this.completed; } }

    public OemConfiguration Configuration { get { return this.configuration; } }

    public IXvdsModule Module { get { return this.module; } }
}

/*
 * Registration service whose RegisteredProduct is a private get-only property, assignable only
 * during construction.
 */
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Registration.Api;
using Dorvodor.Registration.Api.Model;
using Dorvodor.Registration.Gui;

internal class DorvodorRegistrationService : Dorvodor.Hds.Shell.Services.IDorvodorRegistrationService
{
    private Product RegisteredProduct
    {
        get;
    }
}

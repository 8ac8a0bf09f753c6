/*
 * Numbers the command codes, 400 through 406, that set the injector cutout test's labels, timing
 * and cutout behavior.
 */
namespace Dorvodor.Hds.Plugin.Generic.Entities
{
    public enum InjectorCutoutTestCommand
    {
        SetInjectorLabels = 400,
        SetCutoutTimeConstraints = 401,
        SetInjectorHeaderLabel = 402,
        SetStaticPreconditionValue = 403,
        AllowMultiInjectorCutout = 404,
        SetFixedCutoutTime = 405,
        DisableAutomaticCutout = 406
    }
}

/*
 * Injector cut-out test commands; the members take the values 400 to 403 in declared order.
 */
namespace Dorvodor.Hds.Plugins.Lmt.Entities
{	
    public enum InjectorCutoutTestCommand
    {
        SetCylinderLabels = 400,
        SetCutoutTimeConstraints,
        SetInjectorHeaderLabel,
        SetStaticPreconditionValue

    }
}

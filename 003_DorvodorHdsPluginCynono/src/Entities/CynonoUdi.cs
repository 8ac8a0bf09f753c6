/*
 * Defines one identifier, GearSelected, with the value 30000.
 */
using GalaSoft.MvvmLight;
using Dorvodor.Hds.Common.Models;

namespace Dorvodor.Hds.Plugin.Cynono.Entities
{
    internal enum CynonoUdi
    {
        GearSelected = 30000
    }
}

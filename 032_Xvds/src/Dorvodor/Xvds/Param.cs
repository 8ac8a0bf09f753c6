/*
 * Struct holding a byte Type, a byte Direction and an IntPtr Name.
 */
namespace Dorvodor.Xvds
{
    using System;


    public struct Param
    {
        public byte Type;
        public byte Direction;
        public IntPtr Name;
    }
}

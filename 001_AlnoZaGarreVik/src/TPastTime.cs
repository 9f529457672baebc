/*
 * Describes an elapsed span as a unit plus a count, such as nType DAY with nValue 3, packed
 * sequentially as two 4-byte fields.
 */
namespace AlnoZa.GarreVik {
    using System;
    using System.Runtime.InteropServices;
    
    
    [Guid("85418F6B-E27C-4658-A088-391EC4D94315")]
    [StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct TPastTime {
        
        public TTypeOfTimeUnit nType;
        
        public uint nValue;
    }
}

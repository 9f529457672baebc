/*
 * Lists the units that a TPastTime count is measured in, from year down to hour, with 0 reserved
 * for an unknown unit.
 */
namespace AlnoZa.GarreVik {
    using System;
    using System.Runtime.InteropServices;
    
    
    [Guid("208232D0-2F6F-4A56-B66D-9E3914B4461D")]
    public enum TTypeOfTimeUnit {
        
        TYPE_OF_TIME_UNIT_UNKNOWN = 0,
        
        TYPE_OF_TIME_UNIT_YEAR = 1,
        
        TYPE_OF_TIME_UNIT_MONTH = 2,
        
        TYPE_OF_TIME_UNIT_WEEK = 3,
        
        TYPE_OF_TIME_UNIT_DAY = 4,
        
        TYPE_OF_TIME_UNIT_HOUR = 5,
    }
}

/*
 * Two policy type ids stored as integers, INS as 0 and CLAIM as 1.
 */
using System;

namespace MideFen.DataAccess.Object
{
    public enum PolicyTypeIdEnum
    {
        INS  = 0 ,
        CLAIM = 1
    }
}

/*
 * Device platform codes stored as integers, ad as 0 and ios as 1.
 */
using System;

namespace MideFen.DataAccess.Object
{
    public enum DataDeviceType : int
    {
        ad = 0,
        ios = 1
    }
}

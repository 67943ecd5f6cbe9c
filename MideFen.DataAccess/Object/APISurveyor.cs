/*
 * Plain holder for a surveyor's account id, position as strings, and working flag.
 */
using System;

namespace MideFen.DataAccess.Object
{
    public class APISurveyor
    {
        public string AccId { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public bool IsWorking { get; set; }
    }
}

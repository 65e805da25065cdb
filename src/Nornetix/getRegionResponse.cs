using System.Collections.Generic;

namespace Nornetix
{
    /// <summary>
    /// Answer of GetRRegProv: one region and province pair per province with resellers.
    /// </summary>
    public class getRegionResponse
    {
        public List<region> Response { get; set; }
    }
}

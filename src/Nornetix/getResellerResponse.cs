using System.Collections.Generic;

namespace Nornetix
{
    /// <summary>
    /// Answer of GetResellersByProv.
    /// </summary>
    public class getResellerResponse
    {
        public List<reseller> Response { get; set; }
    }
}

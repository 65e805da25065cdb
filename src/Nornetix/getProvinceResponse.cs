using System.Collections.Generic;

namespace Nornetix
{
    /// <summary>
    /// Answer of GetAllProvince: the province names.
    /// </summary>
    public class getProvinceResponse
    {
        public List<string> Response { get; set; }
    }
}

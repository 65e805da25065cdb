// Stand-in for the phone's storage of Application.Properties and its system resources: what
// SavePropertiesAsync saves is kept for the run, so a new App reads it back.
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    class PropertyStore : IDeserializer
    {
        public static readonly Dictionary<string, object> Saved = new Dictionary<string, object>();

        public Task<IDictionary<string, object>> DeserializePropertiesAsync() =>
            Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>(Saved));

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            Saved.Clear();
            foreach (var property in properties)
                Saved[property.Key] = property.Value;
            return Task.CompletedTask;
        }
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}

/*
 * Holds the error list read from an errors key; the empty constructor lets the deserializer create
 * the object.
 */
using CyreDor.Models.Api;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CyreDor.Models.Api
{
    public class MaintenanceResponse
    {
        [JsonProperty("errors")]
        public IList<Error> Errors { get; set; }

        public MaintenanceResponse() { }
    }
}

/*
 * Shapes extra notification data for Json.NET: a Tipus plus a Relator part holding AvisReferencia,
 * and a separate list of tramit Guids.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZALLAFEN.Intranet.App.Models
{
    public class NotificationMetadata
    {
        public NotificationMetadataRelator Relator { get; set; }

        /// <summary>
        /// StringEnumConverter makes Json.NET write Tipus by its enum name, for example "Relator"
        /// rather than the number 2, and read it back from that name.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public NotificationType Tipus { get; set; }
    }

    public class NotificationMetadataTramits
    {
        public List<Guid> TramitId { get; set; }
    }

    public class NotificationMetadataRelator
    {
        public String AvisReferencia { get; set; }
    }
}

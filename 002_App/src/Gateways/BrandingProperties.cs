/*
 * Holds the lobby cubemap's rotation as a deserialized quaternion that any caller can get or set.
 */
using Core.Utils.TourMetaDataDeserializing;

namespace App.Gateways
{
    public class BrandingProperties
    {
        public JsonTourMetaData.VelvovexQuaternion LobbyCubemapQuaternion { get; set; }
    }
}

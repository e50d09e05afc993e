// Stand-in for the tour engine's meta parsing (Core.Utils.TourMetaDataDeserializing): the tour's meta JSON into TourMetaData.
using System;
using System.Collections.Generic;
using System.Linq;
using Core.TourBuilder;
using Core.TourModules.OverlayModule;
using Newtonsoft.Json.Linq;
using UnityEngine;
using TourAction = Core.TourModules.ActionModule.Action;

namespace Core.Utils.TourMetaDataDeserializing
{
    public class TourMetaData
    {
        public int Id;
        public string Title;
        public Uri FilesRoot;
        public int[] Resolutions;
        public Dictionary<int, TourPoint> Points;
        public int StartPoint;
        public Quaternion? StartTourPointRotation { get; set; }
        public Dictionary<int, Floor> Floors;
        public Uri Dollhouse;
        public bool HasDollhouse => Dollhouse != null;
        public bool HasBinocular;
        public TourAudio Audio;
        public Dictionary<string, Overlay> Overlays;
        public Dictionary<string, TourAction> Actions;
        public ShadowInfo Shadow;

        public int ResolutionFor(int requested) =>
            Resolutions.Where(r => r <= requested).DefaultIfEmpty(Resolutions.Min()).Max();

        public Uri Panorama(TourPoint point, int resolution, string suffix = "")
        {
            var path = point.Panorama.Replace("{resolution}", ResolutionFor(resolution).ToString());
            var dot = path.LastIndexOf('.');
            return new Uri(FilesRoot, dot < 0 ? path + suffix : path.Insert(dot, suffix));
        }
    }

    public class Floor
    {
        public string Title;
        public Uri Image;
    }

    public class TourAudio
    {
        public Uri Url;
        public bool Loop;
        public float Volume;
    }

    public class ShadowInfo
    {
        public List<JsonTourMetaData.Shadow> shadows;
    }

    public class JsonTourMetaData
    {
        public class VelvovexQuaternion
        {
            public float x, y, z, w = 1;

            public Quaternion ToQuaternion() => new Quaternion(x, y, z, w);
        }

        public class Shadow
        {
            public string id;
            public string key;
            public string value;
            public string title;
        }
    }

    public static class TourMetaDataDeserializer
    {
        public static TourMetaData Deserialize(string json)
        {
            var j = JObject.Parse(json);
            var root = new Uri((string)j["filesRoot"] ?? throw new FormatException("filesRoot"));
            Uri Asset(JToken t) => t == null || t.Type == JTokenType.Null ? null : new Uri(root, (string)t);
            var meta = new TourMetaData
            {
                Id = (int)j["id"],
                Title = (string)j["title"],
                FilesRoot = root,
                Resolutions = j["resolutions"].ToObject<int[]>(),
                Points = j["points"].Select(p => new TourPoint((int)p["id"], Vector(p["position"]), (int?)p["floor"] ?? 1, (string)p["panorama"]))
                    .ToDictionary(p => p.Id),
                StartPoint = (int)j["startPoint"],
                StartTourPointRotation = j["startRotation"]?.ToObject<JsonTourMetaData.VelvovexQuaternion>().ToQuaternion(),
                Floors = (j["floors"] as JObject)?.Properties()
                    .ToDictionary(f => int.Parse(f.Name), f => new Floor { Title = (string)f.Value["title"], Image = Asset(f.Value["image"]) })
                    ?? new Dictionary<int, Floor>(),
                Dollhouse = Asset(j["dollhouse"]),
                HasBinocular = (bool?)j["binocular"] ?? false,
                Audio = j["audio"] is JObject a ? new TourAudio { Url = Asset(a["url"]), Loop = (bool?)a["loop"] ?? false, Volume = (float?)a["volume"] ?? 1f } : null,
                Overlays = (j["overlays"] as JObject)?.Properties().ToDictionary(o => o.Name, o => ParseOverlay(o.Name, (JObject)o.Value)),
                Actions = (j["actions"] as JObject)?.Properties().ToDictionary(o => o.Name, o => ParseAction((JObject)o.Value, Asset)),
                Shadow = j["shadows"]?.ToObject<ShadowInfo>(),
            };
            if (meta.Resolutions.Length == 0 || !meta.Points.ContainsKey(meta.StartPoint))
                throw new FormatException("A tour needs resolutions and its start point.");
            return meta;
        }

        private static Vector3 Vector(JToken t) => new Vector3((float)t[0], (float)t[1], (float)t[2]);

        private static Quaternion? Rotation(JToken t) => t?.ToObject<JsonTourMetaData.VelvovexQuaternion>().ToQuaternion();

        private static Color? Colour(JToken t) => t == null ? null : new Color((float)t[0], (float)t[1], (float)t[2], (float)t[3]);

        private static Overlay ParseOverlay(string id, JObject o) => new Overlay
        {
            Id = id,
            Point = (int)o["point"],
            Type = (string)o["type"],
            Coords = o["coords"]?.Select(Vector).ToArray(),
            Position = o["position"] != null ? Vector(o["position"]) : Vector3.zero,
            Radius = o["radius"] != null ? new Vector2((float)o["radius"][0], (float)o["radius"][1]) : Vector2.zero,
            Color = Colour(o["color"]),
            ActiveColor = Colour(o["activeColor"]),
            Tooltip = o["tooltip"]?.ToObject<Dictionary<string, string>>() ?? new Dictionary<string, string>(),
            Actions = o["actions"]?.ToObject<string[]>() ?? new string[0],
        };

        private static TourAction ParseAction(JObject o, Func<JToken, Uri> asset)
        {
            switch ((string)o["type"])
            {
                case "goto":
                    return new Core.TourModules.ActionModule.ActionGoto
                    {
                        skybox = (int?)o["skybox"], skybox_offset = (int?)o["skybox_offset"], duration = (int?)o["duration"] ?? 0, q = Rotation(o["q"]),
                    };
                case "href":
                    return new Core.TourModules.ActionModule.ActionHref { url = new Uri((string)o["url"]) };
                case "tour":
                    return new Core.TourModules.ActionModule.ActionTour
                    {
                        id = (int)o["id"], keep_position = (bool?)o["keep_position"] ?? false, skybox = (int?)o["skybox"], q = Rotation(o["q"]),
                    };
                case "video":
                    return new Core.TourModules.ActionModule.ActionVideo
                    {
                        urls = ((JObject)o["urls"]).Properties().ToDictionary(p => p.Name, p => asset(p.Value)),
                    };
                default:
                    throw new FormatException($"Unknown action type {o["type"]}");
            }
        }
    }
}

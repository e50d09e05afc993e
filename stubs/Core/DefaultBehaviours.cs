// Stand-in for the tour engine's default providers (Core.DefaultBehaviours): the tour's objects and its assets, read through the app's accessor.
using System;
using System.Collections.Generic;
using System.Linq;
using Core.TourBuilder;
using Core.TourModules.ShadowModule;
using Core.Utils.TourMetaDataDeserializing;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Core.DefaultBehaviours
{
    public interface IAssetAccessor
    {
        UniTask<byte[]> Get(Uri uri);
    }

    public interface IAssetCache
    {
        bool Has(Uri uri);
    }

    public interface ITourDetailsProvider
    {
        TourMetaData Meta { get; }
    }

    public class DefaultTourDetailsProvider : ITourDetailsProvider
    {
        public DefaultTourDetailsProvider(TourMetaData meta)
        {
            Meta = meta;
        }

        public TourMetaData Meta { get; }
    }

    public class DefaultTourEnviroment : ITourEnvironment
    {
        private readonly Transform root;
        private readonly List<GameObject> created = new List<GameObject>();

        public DefaultTourEnviroment(Transform root)
        {
            this.root = root;
        }

        public GameObject Create(string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(root, false);
            created.Add(go);
            return go;
        }

        public void DestroyEverythingCreated()
        {
            foreach (var go in created)
                UnityEngine.Object.Destroy(go);
            created.Clear();
        }
    }

    public class DefaultTourAssetsProvider : ITourAssetsProvider
    {
        private readonly TourMetaData meta;
        private readonly IAssetAccessor accessor;
        private readonly IAssetCache cache;
        private readonly int resolution;
        private TourPoint loaded;

        public DefaultTourAssetsProvider(TourMetaData meta, IAssetAccessor accessor, IAssetCache cache, int resolution, IShadowController shadowController)
        {
            this.meta = meta;
            this.accessor = accessor;
            this.cache = cache;
            this.resolution = resolution;
        }

        public bool IsReady(TourPoint point) => point == loaded || cache.Has(meta.Panorama(point, resolution));

        public async UniTask Load(TourPoint point)
        {
            await accessor.Get(meta.Panorama(point, resolution));
            loaded = point;
        }
    }

    public class DefaultDollhouseModuleAssetsProvider
    {
        private readonly IAssetAccessor accessor;
        private readonly IAssetCache cache;
        private readonly TourMetaData meta;

        public DefaultDollhouseModuleAssetsProvider(IAssetAccessor accessor, IAssetCache cache, TourMetaData meta)
        {
            this.accessor = accessor;
            this.cache = cache;
            this.meta = meta;
        }

        public bool IsReady => cache.Has(meta.Dollhouse);

        public UniTask<byte[]> LoadModel() => accessor.Get(meta.Dollhouse);
    }

    public class DefaultBinocularTourAssetsProvider
    {
        private readonly TourMetaData meta;
        private readonly IAssetAccessor accessor;
        private readonly int resolution;

        public DefaultBinocularTourAssetsProvider(TourMetaData meta, IAssetAccessor accessor, int resolution, IShadowController shadowController)
        {
            this.meta = meta;
            this.accessor = accessor;
            this.resolution = resolution;
        }

        public int TourId => meta.Id;

        public async UniTask<bool> HasStereo(TourPoint point)
        {
            try
            {
                await accessor.Get(meta.Panorama(point, resolution, "_r"));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public class DefaultAudioModuleAssetsProvider
    {
        private readonly IAssetAccessor accessor;

        public DefaultAudioModuleAssetsProvider(IAssetAccessor accessor)
        {
            this.accessor = accessor;
        }

        public UniTask<byte[]> Load(Uri uri) => accessor.Get(uri);
    }
}

/*
 * Configures the dependency container for the scene. InstallBindings first loads the settings and
 * the language through static calls, then registers every gateway, use case, interactor and
 * presenter as one shared instance per container. BindInterfacesAndSelfTo registers a class under
 * its own type and under each interface it implements, so a constructor that asks for an interface
 * such as ICacheDatabase or IServerApi gets the same instance as one that asks for the class. Bind
 * registers the class only under its own type. Bindings are lazy unless marked NonLazy, so most
 * objects are built on first request, after LoadSettings has already run.
 */
using System;
using System.Collections.Generic;
using App.Gateways;
using App.Gateways.Cache;
using App.Gateways.Json;
using App.Gateways.Repositories;
using App.Gateways.Server;
using App.Gateways.TourLauncher;
using App.Ui.ButtonsBar;
using App.Ui.Loading;
using App.Ui.Notice;
using App.Ui.Update;
using Domain.Entities;
using Domain.UseCases.ActionCases;
using Domain.UseCases.AuthCases;
using Domain.UseCases.CachingCases;
using Domain.UseCases.CoreCases;
using Domain.UseCases.EstateCases;
using Domain.UseCases.TourCases;
using Domain.UseCases.UpdateCases;
using SharedGateways.Core;
using UiKit.Action;
using UiKit.Action.Video;
using UiKit.Auth;
using UiKit.BinocularToast;
using UiKit.Block;
using UiKit.CamBox;
using UiKit.DownloadManager;
using UiKit.ExitTour;
using UiKit.Folder;
using UiKit.Highlighting;
using UiKit.Jurisdiction;
using UiKit.LaunchById;
using UiKit.Loading;
using UiKit.Logout;
using UiKit.Minimap;
using UiKit.MinimapMarker;
using UiKit.Navigator;
using UiKit.OpenDownloadManager;
using UiKit.Overlay;
using UiKit.Overlay.OverlayTooltip.UI;
using UiKit.Overlay.OverlayTooltip.World;
using UiKit.Reticle;
using UiKit.Settings;
using UiKit.Shadow;
using UiKit.TabEstates;
using UiKit.Toast;
using UiKit.ViewController;
using UiKit.WorldHighlighting;
using UnityEngine;
using Zenject;

namespace App.Di
{
    /// <summary>
    /// Binds the program's classes and loads the settings and the language before anything is
    /// resolved.
    /// </summary>
    public class MainMonoInstaller : MonoInstaller
    {
        /// <summary>
        /// Scene objects set in the inspector; they are read only once, when the tour launcher's
        /// binding is made.
        /// </summary>
        [SerializeField] private Transform tourRoot;
        [SerializeField] private Transform leftEye;
        [SerializeField] private Transform rightEye;
        [SerializeField] private Camera tourCamera;

        public override void InstallBindings()
        {
            // Runs while bindings are being installed, so the settings and the language are ready
            // before the container builds any NonLazy object or resolves any other object.
            LoadSettings();

            // Gateways.
            Container.BindInterfacesAndSelfTo<NewtonsoftJsonSerializer>().AsSingle();
            // The server gateway is asked for by CheckUpdate and TourPersistenceHandle through
            // IServerApi, and both get this one instance.
            Container.BindInterfacesAndSelfTo<ServerApi>().AsSingle();
            Container.BindInterfacesAndSelfTo<CredentialsRepository>().AsSingle();
            Container.BindInterfacesAndSelfTo<HierarchyRepository>().AsSingle();
            Container.BindInterfacesAndSelfTo<ToursRepository>().AsSingle();
            Container.BindInterfacesAndSelfTo<TourMetaRepository>().AsSingle();
            // CacheDatabase, CacheLinker and TourCacheRecord each read their own JSON file in
            // their constructors. Because they are singletons, each file is read only once, and
            // every later change goes through the one in-memory copy.
            Container.BindInterfacesAndSelfTo<CacheDatabase>().AsSingle();
            // CacheLinker takes an ICacheDatabase, which resolves to the CacheDatabase singleton
            // bound above.
            Container.BindInterfacesAndSelfTo<CacheLinker>().AsSingle();
            Container.BindInterfacesAndSelfTo<TourCacheRecord>().AsSingle();
            // All downloads share this one queue, so at most one download holds a turn at any
            // time.
            Container.BindInterfacesAndSelfTo<ScheduleSystem>().AsSingle();
            // Its constructor needs ICacheDatabase, ICacheLinker, ITourCacheRecord, IServerApi,
            // GetCredentials and IToursRepository, and every one of these is bound in this method.
            Container.BindInterfacesAndSelfTo<TourPersistenceHandle>().AsSingle();
            Container.BindInterfacesAndSelfTo<DisplayModeRepository>().AsSingle();
            Container.BindInterfacesAndSelfTo<App.Ui.Orientation.Orientation>().AsSingle();
            Container.BindInterfacesAndSelfTo<CacheSupportAssetAccessor>().AsSingle();
            Container.BindInterfacesAndSelfTo<OverlayController>().AsSingle();
            Container.BindInterfacesAndSelfTo<ActionController>().AsSingle();
            Container.BindInterfacesAndSelfTo<ShadowController>().AsSingle();
            // WithArguments passes the three transforms and the camera's field of view into the
            // launcher's constructor by type. The field of view is read here as a float, so a
            // later change to the camera does not reach the launcher.
            Container.BindInterfacesAndSelfTo<CacheSupportTourLauncher>().AsSingle()
                .WithArguments(tourRoot, leftEye, rightEye, tourCamera.fieldOfView);

            // Use cases.
            Container.Bind<Login>().AsSingle();
            Container.Bind<Logout>().AsSingle();
            Container.Bind<GetCredentials>().AsSingle();
            // ActualDownloading is also registered under each interface it implements, unlike the
            // other use cases here.
            Container.BindInterfacesAndSelfTo<ActualDownloading>().AsSingle();
            Container.Bind<DownloadTour>().AsSingle();
            Container.Bind<CancelTourDownloading>().AsSingle();
            Container.Bind<DeleteTour>().AsSingle();
            Container.Bind<UpdateTour>().AsSingle();
            Container.Bind<GetLaunchedTour>().AsSingle();
            Container.Bind<LaunchTour>().AsSingle();
            Container.Bind<StopLaunchedTour>().AsSingle();
            Container.Bind<CancelLaunchTour>().AsSingle();
            Container.Bind<GetUserEstates>().AsSingle();
            Container.Bind<GetPortfolioEstates>().AsSingle();
            Container.Bind<GetToursOfEstate>().AsSingle();
            Container.Bind<GetTourBadgeChanges>().AsSingle();
            Container.Bind<TourIdRegexExtractor>().AsSingle();
            // Gets the ServerApi singleton as its IServerApi.
            Container.Bind<CheckUpdate>().AsSingle();
            Container.Bind<ExecuteActionUseCase>().AsSingle();
            Container.Bind<ToastUseCase>().AsSingle();
            // NonLazy builds these two as soon as the container is ready, not on first request, so
            // whatever they set up in their constructors is already running without anyone asking
            // for them.
            Container.Bind<TourPointUseCase>().AsSingle().NonLazy();
            Container.Bind<ToastTour>().AsSingle().NonLazy();

            // Interactors and presenters.
            Container.BindInterfacesAndSelfTo<ActionGotoInteractor>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<ActionHrefInteractor>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<ActionTourInteractor>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<ActionVideoInteractor>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<BinocularToastInteractor>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<NoticeInteractor>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<CamBoxInteractor>().AsSingle();
            Container.BindInterfacesAndSelfTo<BlockInteractor>().AsSingle();
            Container.BindInterfacesAndSelfTo<ToastInteractor>().AsSingle();
            Container.BindInterfacesAndSelfTo<ButtonsBarInteractor>().AsSingle();
            Container.BindInterfacesAndSelfTo<UpdateInteractor>().AsSingle();
            Container.BindInterfacesAndSelfTo<LoadingInteractor>().AsSingle();
            Container.BindInterfacesAndSelfTo<AuthInteractor>().AsSingle();
            Container.BindInterfacesAndSelfTo<LogoutInteractor>().AsSingle();
            Container.BindInterfacesAndSelfTo<FolderInteractor>().AsSingle();
            Container.BindInterfacesAndSelfTo<TabEstatesInteractor>().AsSingle();
            Container.BindInterfacesAndSelfTo<JurisdictionInteractor>().AsSingle();
            Container.BindInterfacesAndSelfTo<LaunchByIdInteractor>().AsSingle();
            Container.BindInterfacesAndSelfTo<SettingsInteractor>().AsSingle();
            Container.BindInterfacesAndSelfTo<OpenDownloadManagerInteractor>().AsSingle();
            Container.BindInterfacesAndSelfTo<ExitTourInteractor>().AsSingle();
            Container.BindInterfacesAndSelfTo<HighlightingInteractor>().AsSingle();
            Container.BindInterfacesAndSelfTo<WorldHighlightingInteractor>().AsSingle();
            Container.BindInterfacesAndSelfTo<ReticleTVInteractor>().AsSingle();
            Container.BindInterfacesAndSelfTo<OverlayInteractor>().AsSingle();
            Container.BindInterfacesAndSelfTo<OverlayTooltipUIInteractor>().AsSingle();
            Container.BindInterfacesAndSelfTo<OverlayTooltipWorldInteractor>().AsSingle();
            Container.BindInterfacesAndSelfTo<MinimapInteractor>().AsSingle();
            Container.BindInterfacesAndSelfTo<MinimapMarkerInteractor>().AsSingle();
            Container.BindInterfacesAndSelfTo<ShadowInteractor>().AsSingle();
            // Presenters are bound under their own types only and shared, so every view that
            // requests one gets the same presenter.
            Container.Bind<ButtonsBarPresenter>().AsSingle();
            Container.Bind<NoticePresenter>().AsSingle();
            Container.Bind<UpdatePresenter>().AsSingle();
            Container.Bind<LoadingPresenter>().AsSingle();
            Container.Bind<BlockPresenter>().AsSingle();
            Container.Bind<ToastPresenter>().AsSingle();
            Container.Bind<AuthPresenter>().AsSingle();
            Container.Bind<LogoutPresenter>().AsSingle();
            Container.Bind<FolderPresenter>().AsSingle();
            Container.Bind<TabEstatesPresenter>().AsSingle();
            Container.Bind<JurisdictionPresenter>().AsSingle();
            Container.Bind<LaunchByIdPresenter>().AsSingle();
            Container.Bind<SettingsPresenter>().AsSingle();
            Container.Bind<OpenDownloadManagerPresenter>().AsSingle();
            Container.Bind<DownloadManagerPresenter>().AsSingle();
            Container.Bind<ExitTourPresenter>().AsSingle();
            Container.Bind<HighlightingPresenter>().AsSingle();
            Container.Bind<WorldHighlightingPresenter>().AsSingle();
            Container.Bind<ReticleTVPresenter>().AsSingle();
            Container.Bind<OverlayPresenter>().AsSingle();
            Container.Bind<OverlayTooltipUIPresenter>().AsSingle();
            Container.Bind<OverlayTooltipWorldPresenter>().AsSingle();
            Container.Bind<MinimapPresenter>().AsSingle();
            Container.Bind<ShadowPresenter>().AsSingle();
            Container.Bind<ActionVideoPresenter>().AsSingle();

            // Screens and windows; the navigators are the screens shown at the time.
            Container.BindInterfacesAndSelfTo<ViewProvider>().AsSingle();
            Container.Bind<UIController>().AsSingle();
            // The navigators are not created here. On each resolve, the container searches the
            // scene hierarchy for a component that implements the interface, so the result follows
            // whichever screen is present at that moment.
            Container.Bind<ILobbyNavigator>().FromComponentInHierarchy().AsTransient();
            Container.Bind<ITourPlayerNavigator>().FromComponentInHierarchy().AsTransient();
        }

        /// <summary>
        /// The language table first, since the settings' defaults and checks read it; then the
        /// settings; then their language, or the default one when it can't be loaded.
        /// </summary>
        private static void LoadSettings()
        {
            // Init has to come before Configuration.Load, because the settings' defaults and
            // checks read the language table.
            Localization.Init();
            // The deserializer reads the settings into a map keyed by Cfg. The serializer writes
            // them back as indented JSON with enums as names.
            Configuration.Load(new NewtonsoftJsonDeserializer<Dictionary<Cfg, object>>(), new NewtonsoftJsonSerializer());
            try
            {
                // An unknown language name, or a Lang value that cannot be read as a string, both
                // throw here and lead to the catch below.
                Localization.Load(Cfg.Lang.Value<string>());
            }
            catch (Exception)
            {
                // Any exception from the load or from the Lang lookup falls back to the default
                // language, so startup continues.
                Localization.LoadDefault();
            }
        }
    }
}

/*
 * Turns executed video actions into (path or URL, position) pairs for the video view. For each
 * action, the first URL whose format key appears in the preference list is picked. A file already
 * written for that URL is reused; otherwise cached bytes are written to the cache folder and
 * played from disk, and if there are none the online address is emitted. Any non-video action
 * emits a null URL. Tour status is forwarded as the playing tour object, or as null after the
 * saved files are deleted when the tour goes idle.
 */
using System;
using System.IO;
using Core;
using Core.TourModules.ActionModule;
using Cysharp.Threading.Tasks;
using Domain.Contracts.Cache;
using Domain.Entities;
using Domain.UseCases.ActionCases;
using Domain.UseCases.CoreCases;
using UiKit.Base;
using UnityEngine;
using UnityEngine.Video;
using UniRx;

namespace UiKit.Action.Video {
    public class ActionVideoInteractor : IActionVideoInteractor {
        
        /// <summary>
        /// Carries the path or URL to play and the action's position; a null string means no video
        /// should be shown.
        /// </summary>
        private readonly Subject<(string, Vector3)> actionSubject = new Subject<(string, Vector3)>();
        private readonly Subject<ITourObject> tourObjectSubject = new Subject<ITourObject>();
        
        protected readonly ICache<Uri, byte[]> binaryCache;
        /// <summary>
        /// Maps each source URL to the local file written for it, so repeat clicks skip the cache
        /// read and the disk write.
        /// </summary>
        private System.Collections.Generic.Dictionary<Uri, string> videoFilesPath = new System.Collections.Generic.Dictionary<Uri, string>();
        
        /// <summary>
        /// Checked in this order, so when an action lists both mp4 and webm, mp4 wins.
        /// </summary>
        private readonly string[] format = { "mp4", "ogv", "vp8", "webm", "mov", "dv", "m4v", "mpg", "mpeg", "avi", "asf", "wmf" };

        public IObservable<(string url, Vector3 position)> ActionVideoAsObservable() {
            return actionSubject;
        }
        
        public IObservable<ITourObject> TourObjectAsObservable() {
            return tourObjectSubject;
        }
        
        public ActionVideoInteractor(ExecuteActionUseCase executeActionUseCase, GetLaunchedTour getLaunchedTour, ICache<Uri, byte[]> binaryCache) {
            this.binaryCache = binaryCache;
            executeActionUseCase.ExecuteAsObservable().Where(action => action.action is ActionVideo).Select(action => (action.action as ActionVideo, action.position)).Subscribe(ActionClick);
            // Any other action clears the video with a null URL at the origin.
            executeActionUseCase.ExecuteAsObservable().Where(action => !(action.action is ActionVideo)).Subscribe(action => {
                actionSubject.OnNext((null, Vector3.zero));
            });
            getLaunchedTour.Observe().Subscribe(HandleTourStatus);
        }
        
        private async void ActionClick((ActionVideo actionVideo, Vector3 actionPosition) action) {
            var url = GetVideo(action.actionVideo);
            // With no playable format, the null URL still carries the click position.
            if (url == null) {
                actionSubject.OnNext((null, action.actionPosition));
                return;
            }

            if (videoFilesPath.ContainsKey(url)) {
                actionSubject.OnNext((videoFilesPath[url], action.actionPosition));
                return;
            }
            
            // Falls back to streaming only when no bytes were cached or writing them failed.
            if(await LaunchSavedVideo(url, action.actionPosition)) return;
            LaunchOnline(url, action.actionPosition);
        }

        /// <summary>
        /// When data is supplied the cache is not read; returns true only after the file was
        /// written and its path emitted.
        /// </summary>
        protected async UniTask<bool> LaunchSavedVideo(Uri url, Vector3 actionPosition, byte[] data = null) {
            if (data == null && binaryCache.Has(url)) {
                data = await binaryCache.Get(url);
            }
            
            if (data == null) return false;
            // The file is named after the whole address and its last URL segment, so two addresses
            // ending the same keep their own files.
            var name = url.AbsoluteUri.GetHashCode().ToString("x8") + "_" + url.Segments[url.Segments.Length - 1];
            var path = SaveVideoFile(name, data);
            if (!string.IsNullOrEmpty(path)) {
                // Two clicks for the address that overlap across the await keep the last path.
                videoFilesPath[url] = path;
                actionSubject.OnNext((path, actionPosition));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Emits the remote address; a null URL stays null.
        /// </summary>
        protected virtual void LaunchOnline(Uri url, Vector3 actionPosition) {
            actionSubject.OnNext((url != null ? url.AbsoluteUri : null, actionPosition));
        }
        
        /// <summary>
        /// Emits the same empty pair as a non-video action.
        /// </summary>
        protected void Stop() {
            actionSubject.OnNext((null, Vector3.zero));
        }
        
        /// <summary>
        /// Statuses other than Playing and NothingIsHappening change nothing here.
        /// </summary>
        protected virtual void HandleTourStatus(TourLaunchStatus status) {
            if (status is TourLaunchStatus.Playing playing) {
                tourObjectSubject.OnNext(playing.TourObject);
            } else {
                if (status is TourLaunchStatus.NothingIsHappening) {
                    // Temporary video files are deleted only when the tour goes idle; a failed
                    // delete leaves that file and goes on with the rest.
                    DeleteVideo();
                    tourObjectSubject.OnNext(null);
                }
            }
        }
        
        private void DeleteVideo() {
            foreach (var path in videoFilesPath.Values) {
                try {
                    File.Delete(path);
                } catch (Exception) {}
            }
            videoFilesPath.Clear();
        }
        
        /// <summary>
        /// Writes the bytes under AppPath.Cache, replacing any file of that name, and returns the
        /// full path, or logs and returns null when the write throws.
        /// </summary>
        protected string SaveVideoFile(string saveFileName, byte[] vidData)
        {
            var videoFilePath = Path.Combine(AppPath.Cache, saveFileName);
           
            try
            {
                using var newFile = new FileStream(videoFilePath, FileMode.Create);
                newFile.Write(vidData, 0, vidData.Length);
                newFile.Close();
                return videoFilePath;
            }
            catch (Exception ex)
            {
                Debug.Log("Error while saving Video File: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns null for a null action or when none of the keys in format is present in its
        /// urls.
        /// </summary>
        private Uri GetVideo(ActionVideo actionVideo) {
            if (actionVideo == null) return null;
            
            foreach (var key in format)
            {
                if (actionVideo.urls.ContainsKey(key))
                {
                    return actionVideo.urls[key];
                }
            }

            return null;
        }
    }
}

/*
 * Mirrors Unity log messages into an on-screen label, which a toggle in the top-right corner shows
 * or hides. HandleLog is subscribed only while the component is enabled and keeps the most recent
 * 50 entries. Pressing U starts an unload of unused assets and logs when it starts and finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App.Presentation.Tmp
{
    public class DebugLogGuiPresenter : MonoBehaviour {
 
        Queue myLogQueue = new Queue();
        
        private bool IsDebugLogEnabled;
        
        private String myLog;
 
        /// <summary>
        /// Rebuilds the whole text from the queue on every message. An exception adds its stack
        /// trace as a separate entry, so it counts twice toward the 50-entry cap; for example, 30
        /// plain logs plus 15 exceptions make 60 entries, and the 10 oldest are dropped.
        /// </summary>
        private void HandleLog(string logString, string stackTrace, LogType type) {
 
            myLog = logString;
            string newString = "\n [" + type + "] : " + myLog;
            myLogQueue.Enqueue(newString);
            
            if (type == LogType.Exception) {
                newString = "\n" + stackTrace;
                myLogQueue.Enqueue(newString);
            }
            
            myLog = string.Empty;
            
            while (myLogQueue.Count > 50) {
                myLogQueue.Dequeue();
            }
            
            foreach (string mylog in myLogQueue) {
                myLog += mylog;
            }
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.U))
            {
                StartCoroutine(Unload());
            }
        }

        private void OnGUI()
        {
            IsDebugLogEnabled = GUI.Toggle(new Rect(Screen.width-100, 0, 100,100), IsDebugLogEnabled, "DebugLog");
            
            if (IsDebugLogEnabled)
            {
                GUI.Label(new Rect(Screen.width-800, 0, 800, Screen.height), myLog);
            }
        }

        private void OnEnable() {
            Application.logMessageReceived += HandleLog;
        }
 
        private void OnDisable() {
            Application.logMessageReceived -= HandleLog;
        }
        
        private IEnumerator Unload()
        {
            var task = Resources.UnloadUnusedAssets();
            Debug.Log("Unloading");
            while (!task.isDone)
            {
                yield return null;
            }
            Debug.Log("Unloaded");
        }
    }
}

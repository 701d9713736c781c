using Zallabex.TrainingApp.Data;
using System;
using System.Collections;
using UniRx;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    public class SitePlannerScreenOrientation : MonoBehaviour
    {
        private int _screenWidth;
        private int _screenHeight;
        private double _currentAspectRatio;
        private bool _isCoroutineRunning;

        public Action<bool> OnScreenOrientationChanged;

        private void Start()
        {
            // MinValue never matches a real screen size or ratio, so the first check always starts
            // the settle coroutine.
            _screenWidth = _screenHeight = Int32.MinValue;
            _currentAspectRatio = Int32.MinValue;
            _isCoroutineRunning = false;

            //Update every frame to listen if screen size has changed
            Observable.EveryUpdate().Subscribe(HandleScreenOrientationCheck).AddTo(this);

            //Call once in start to initialize
            HandleScreenOrientationCheck(0);
        }

        private void HandleScreenOrientationCheck(long time)
        {
            if (_screenWidth != Screen.width || _screenHeight != Screen.height)
            {
                // This event gets fire multilpe farmes after Screen.width and Screen.height are updated.
                // So we use couritine to wait till the screen width stops changing
                if (!_isCoroutineRunning)
                {
                    _isCoroutineRunning = true;
                    // Only one settle wait runs at a time. Later size changes reach it through the
                    // fields updated below.
                    StartCoroutine(HandleWindowsScreenWidthUpdate());
                }

                _screenWidth = Screen.width;
                _screenHeight = Screen.height;
            }
        }

        /// <summary>
        /// Detects when the screen width has exactly completed transition 
        /// after the HandleScreenOrientationCheck method has detected screen width has changed
        /// </summary>
        private IEnumerator HandleWindowsScreenWidthUpdate()
        {
            // false signals that resizing has begun; true follows once the ratio has held still.
            OnScreenOrientationChanged?.Invoke(false);
           
            var waitTime = new WaitForSeconds(0.2f);

            // Using Math.Round to get rid of this issue screenWidth: 1024, screenHeight: 575 ratio: 1.78 and width: 1024 screenHeight: 576 ratio: 1.77 
            var aspectRatio = Math.Round((float)_screenWidth / _screenHeight, 3);
            // Loops until two samples 0.2 s apart round to the same ratio. If the first sample
            // equals the ratio kept from the previous run, true fires without any wait.
            while (_currentAspectRatio != aspectRatio)
            {
                _currentAspectRatio = aspectRatio;
                yield return waitTime;
                aspectRatio = Math.Round((float)_screenWidth / _screenHeight, 3); 
            }
            
            OnScreenOrientationChanged?.Invoke(true);
            _isCoroutineRunning = false;

        }

        public bool IsScreenPortrait()
        {
            // A square or wider screen counts as landscape. A ratio that rounds to 1.000 also
            // counts as landscape.
            return Math.Round((float) _screenWidth / _screenHeight, 3) < 1;
        }
    }
}

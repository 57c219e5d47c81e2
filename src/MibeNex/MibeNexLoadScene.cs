/*
 * Loads a scene asynchronously and mirrors its progress on an optional fill image and text label.
 * Each LoadLevel overload starts a coroutine that creates the AsyncOperation, then stores the UI
 * references that Update reads every frame. Start marks the object with DontDestroyOnLoad, so the
 * coroutine and Update keep running while the next scene replaces the current one. When loading
 * completes, the supplied panel is deactivated.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace MibeNex {
    public class MibeNexLoadScene : MonoBehaviour {
        private Text _textProgress;
        private Image _fillImage;
        private AsyncOperation _async;
        private static MibeNexLoadScene _instance = null;
        private bool _isDone;

        public static MibeNexLoadScene Instance {
            get {
                if (_instance == null) {
                    _instance = FindObjectOfType<MibeNexLoadScene>();
                }
                return _instance;
            }
        }

        void Start () {
            DontDestroyOnLoad(this);
        }

        void Update () {
            // Progress runs from 0 to 1, so it maps straight onto fillAmount; the text form
            // multiplies by 100, so 0.45 shows as 45%.
            if (_fillImage != null) {
                _fillImage.fillAmount = _async.progress;
            }
            if (_textProgress != null) {
                _textProgress.text = (_async.progress * 100f) + "%";
            }
        }

        public void LoadLevel(string levelName, Image fillImage, GameObject loadingPanelGO) {
            // StartCoroutine runs ILoadLevel up to its first yield before returning, so _async is
            // already set when _fillImage becomes non-null and Update starts reading it.
            StartCoroutine(ILoadLevel(levelName, false, false, loadingPanelGO));
            _fillImage = fillImage;
        }

        public void LoadLevel(int level, Image fillImage, GameObject loadingPanelGO) {
            StartCoroutine(ILoadLevel(level, false, false, loadingPanelGO));
            _fillImage = fillImage;
        }

        public void LoadLevel(string levelName, Image fillImage, Text textProgress, GameObject loadingPanelGO) {
            StartCoroutine(ILoadLevel(levelName, false, true, loadingPanelGO));
            _fillImage = fillImage;
            _textProgress = textProgress;
        }

        public void LoadLevel(int level, Image fillImage, Text textProgress, GameObject loadingPanelGO) {
            StartCoroutine(ILoadLevel(level, false, true, loadingPanelGO));
            _fillImage = fillImage;
            _textProgress = textProgress;
        }

        public bool IsDone() {
            return _isDone;
        }

        private IEnumerator ILoadLevel(string levelName, bool isEnabled, bool isUsingText, GameObject loadingPanelGO) {
            _async = Application.LoadLevelAsync(levelName);
            while (!_async.isDone) {
                // Completion is checked about once a second: each pass waits a second, then
                // yielding the bool waits one more frame.
                yield return new WaitForSeconds(1);
                yield return _async.isDone;
            }
            // The loading panel is hidden only after the load has finished.
            loadingPanelGO.SetActive(false);
        }

        private IEnumerator ILoadLevel(int level, bool isEnabled, bool isUsingText, GameObject loadingPanelGO) {
            _async = Application.LoadLevelAsync(level);
            while (!_async.isDone) {
                yield return new WaitForSeconds(1);
                yield return _async.isDone;
            }
            loadingPanelGO.SetActive(false);
        }
    }
}

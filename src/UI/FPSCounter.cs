using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Counts frames over each second of unscaled time and shows the last rate in FpsInfo, for
    /// example "30.0 FPS"; empty until the first second has passed.
    /// </summary>
    public class FPSCounter : MonoBehaviour
    {
        private const float kInterval = 1.0f;

        private int _frames;
        private float _elapsed;

        public string FpsInfo { get; private set; }

        private void Awake()
        {
            FpsInfo = string.Empty;
        }

        private void Update()
        {
            _frames++;
            _elapsed += Time.unscaledDeltaTime;
            if (_elapsed >= kInterval)
            {
                FpsInfo = (_frames / _elapsed).ToString("0.0") + " FPS";
                _frames = 0;
                _elapsed = 0;
            }
        }
    }
}

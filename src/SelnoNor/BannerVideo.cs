/*
 * Animates a banner frame between its resting pose and an enlarged pose while fading the
 * "_FadeColor" shader color on every target renderer. FadeIn or FadeOut sets the target scale,
 * rotation and position, then Fade records the current transform as the start pose and resets the
 * timer. Update then interpolates once per frame until the timer passes the duration. Init runs
 * its body once, guarded by _inited, and stores the resting rotation, position and frame color
 * that the fades return to. A negative _fadeTime means no fade is running.
 */
using UnityEngine;

namespace SelnoNor {
    public class BannerVideo : MonoBehaviour {
        public UnityEngine.Renderer[] targetRenderers;

        /// <summary>
        /// Only the sign matters: IsFading and Update test for a value of zero or more, so any
        /// negative value means idle.
        /// </summary>
        private float _fadeTime = -42; // not fading
        private float _fadeDuration;
        private Color _fromColor;
        private Color _targetColor;

        public BannerButton startVideoButton;
        public Transform animationTransform;
        private Quaternion _fromRotation;
        private Quaternion _targetRotation;
        private Vector3 _fromScale;
        private Vector3 _targetScale;
        private Vector3 _fromPosition;
        private Vector3 _targetPosition;
        private Quaternion _originalRotation;
        private Vector3 _originalPosition;
        private Color _originalFrameColor;

        private bool _inited;
        private int _colorID;

        void Awake() {
            Init();
        }

        private void Init() {
            if (!_inited) {
                _inited = true;
                _colorID = Shader.PropertyToID("_FadeColor");

                _originalRotation = animationTransform.rotation;
                _originalPosition = animationTransform.position;
                for (int i = 0; i < targetRenderers.Length; i++) {
                    // The loop breaks after its first pass, so only the first renderer's color is
                    // read. With an empty array the field keeps its default clear black.
                    _originalFrameColor = targetRenderers[i].material.GetColor(_colorID);
                    break;
                }
            }
        }

        public bool IsFading() {
            return _fadeTime >= 0;
        }

        void Update() {
            if (_fadeTime >= 0) {
                // SmoothStep clamps to 0..1 and eases the ends. At a quarter of the duration t is
                // 3(0.25)² − 2(0.25)³ = 0.15625.
                float t = Mathf.SmoothStep(0, 1, _fadeTime / _fadeDuration);
                // Color.Lerp clamps its parameter, so doubling t makes the color arrive by the
                // halfway point while the transform keeps moving. At t = 0.15625 the color is
                // 0.3125 of the way.
                SetMaterialColor(Color.Lerp(_fromColor, _targetColor, t * 2));
                animationTransform.localScale = Vector3.Lerp(_fromScale, _targetScale, t);
                animationTransform.rotation = Quaternion.Slerp(_fromRotation, _targetRotation, t);
                animationTransform.position = Vector3.Lerp(_fromPosition, _targetPosition, t);
                // On the frame that passes the duration, the pose has just been drawn with t
                // clamped to 1. The reset and the later increment leave _fadeTime at −42 plus
                // deltaTime, which is still negative.
                if (_fadeTime > _fadeDuration) {
                    _fadeTime = -42;
                }

                _fadeTime += Time.deltaTime;
            }
        }

        private void Fade(Color from, Color target, float duration) {
            Init();
            _fadeTime = 0;
            _fadeDuration = duration;
            _fromColor = from;
            _targetColor = target;

            _fromRotation = animationTransform.rotation;
            _fromScale = animationTransform.localScale;
            _fromPosition = animationTransform.position;
            SetMaterialColor(_fromColor);
        }

        public void FadeOut(Color from, float duration = 0.3f) {
            Color to = _originalFrameColor;
            from.a = 1.0f;
            to.a = 0.0f;
            _targetScale = Vector3.one;
            _targetRotation = _originalRotation;
            _targetPosition = _originalPosition;
            Fade(from, to, duration);
        }

        public void FadeIn(Color target, float duration = 0.3f) {
            Color from = _originalFrameColor;
            from.a = 0.0f;
            target.a = 1.0f;
            // The enlarged pose is eight times unit scale and keeps only the Y (yaw) angle of the
            // resting rotation.
            _targetScale = Vector3.one * 8.0f;
            Vector3 rotAngles = _originalRotation.eulerAngles;
            _targetRotation = Quaternion.Euler(Vector3.Scale(rotAngles, Vector3.up));
            // The frame moves 8 units along world Z, toward whichever side its own forward axis
            // faces. If forward.z is −0.7, the target is the current position minus 8 on Z.
            _targetPosition = animationTransform.position + Vector3.forward * (Mathf.Sign(animationTransform.forward.z) * 8);
            Fade(from, target, duration);
        }

        private void SetMaterialColor(Color color) {
            for (int i = 0; i < targetRenderers.Length; i++) {
                // Renderer.material returns a per-renderer material instance, so each renderer's
                // color is set separately.
                targetRenderers[i].material.SetColor(_colorID, color);
            }
        }
    }
}

/*
 * Fades a renderer's material _Color between two colours over a duration with smooth-step easing,
 * then turns the renderer off if the end colour is fully transparent. Fade, FadeIn and FadeOut
 * start a fade, Update advances it and IsFading reports it. Init runs lazily, so a fade can begin
 * before Awake.
 */
using UnityEngine;

namespace SelnoNor
{
	public class BannerFadeQuad : MonoBehaviour
	{
		private const float FADE_DEFAULT = 0.3f;

		private float _fadeDuration;
		/// <summary>
		/// A negative value means no fade is running.
		/// </summary>
		private float _fadeTime = -42;
		private Color _fromColor;
		private Color _targetColor;

		private int _colorID;

		private Material _material;
		private Renderer _renderer;

		private bool _inited;

		private void Awake()
		{
			Init();
		}

		private void Init()
		{
			if (!_inited) {
				_inited = true;

				_colorID = Shader.PropertyToID("_Color");

				_renderer = GetComponent<Renderer>();
				_material = _renderer.material;	
			}			
		}

		public bool IsFading()
		{
			return _fadeTime >= 0;
		}

		private void Update()
		{
			if (_fadeTime >= 0) {
				_material.SetColor(_colorID, Color.Lerp(_fromColor, _targetColor, Mathf.SmoothStep(0, 1, _fadeTime / _fadeDuration)));

				// The frame that passes the duration still sets the target colour, since
				// SmoothStep clamps at 1.
				if (_fadeTime > _fadeDuration) {
					_fadeTime = -42;
					
					// Disable it completely when reached transparent
					_renderer.enabled = (_targetColor.a != 0);
				}

				_fadeTime += Time.deltaTime;
			}
		}

		public void Fade(Color from, Color target, float duration = FADE_DEFAULT)
		{
			Init();

			_fadeTime = 0;
			_fadeDuration = duration;

			_fromColor = from;
			_targetColor = target;
			
			_material.SetColor(_colorID, _fromColor);
			_renderer.enabled = true;
		}

		public void FadeOut(Color target, float duration = FADE_DEFAULT)
		{
			var from = target;
			from.a = 1;
			target.a = 0;
			
			Fade(from, target, duration);
		}

		public void FadeIn(Color target, float duration = FADE_DEFAULT)
		{
			var from = target;
			from.a = 0;
			target.a = 1;

			Fade(from, target, duration);
		}
	}
}

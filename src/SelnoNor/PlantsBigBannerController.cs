/*
 * Runs a banner's intro. Each fade renderer gets its own copy of its material, and the copy's
 * _FadeColor alpha follows fadeInCurve until the curve's last key; then the renderers are switched
 * off. Near the end of the fade, a corner plate slides in from an offset. The corner texts show
 * the configured teaser text. Two smaller components follow: one plays a named animation after a
 * delay, and one realigns a small banner to the screen bottom when the aspect isn't 3:4.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SelnoNor
{
    public class PlantsBigBannerController : MonoBehaviour
    {
        public AnimationCurve fadeInCurve;
        public Renderer[] fadeRenderers;
        public Transform cornerPlateTransform;
        public TextMesh[] cornerTexts;

        private float _fadingInTime;
        private float _fadeDuration;
        private List<MaterialInstance> _fadeMaterialInstances;
        private int _fadeColorID;
        private Vector3 _cornerPlateTargetPosition;


        private void Start()
        {
            _fadeColorID = Shader.PropertyToID("_FadeColor");

            _fadeMaterialInstances = new List<MaterialInstance>();
            for (int i=0; i<fadeRenderers.Length; i++)
            {
                // Renderers that share one source material end up sharing one copy, so each copy
                // is faded only once per frame.
                fadeRenderers[i].sharedMaterial = GetCachedMaterial(fadeRenderers[i].sharedMaterial);
            }

            // The fade length is the time of the curve's last key, so the curve needs at least one
            // key.
            var lastKey = fadeInCurve.keys[fadeInCurve.length - 1];
            _fadeDuration = lastKey.time;

            _cornerPlateTargetPosition = cornerPlateTransform.localPosition;
            // The plate starts 2 units left and 1 unit up from its posed position, and Update
            // eases it back.
            cornerPlateTransform.localPosition += Vector3.left * 2.0f + Vector3.up * 1.0f;

            //set corner text
            var bc = BannerController.Instance;

            var teaserText = bc.GetBannerConfiguration().teaserText;
            bool didSetTeaserText = teaserText != null && teaserText.Length > 0;
            bool textTooLong = false;

            // Text longer than 10 characters is split at its first space, e.g. "Grow your garden"
            // becomes "Grow\nyour garden". The first corner text is then tilted, shifted and
            // shrunk, which needs cornerTexts to have at least one entry.
            if (didSetTeaserText && teaserText.Length > 10)
            {
                var spaceIndex = teaserText.IndexOf(" ");
                if (spaceIndex >= 0)
                    teaserText = teaserText.Substring(0, spaceIndex) + "\n" + teaserText.Substring(spaceIndex+1);

                {
                    var t = cornerTexts[0].transform;
                    t.rotation *= Quaternion.AngleAxis(-15f, Vector3.forward);
                    t.localPosition += new Vector3(-0.03f, 0.16f, 0f);
                    t.localScale *= 0.8f;
                }

                textTooLong = true;
            }

            for (int i = 0; i < cornerTexts.Length; i++)
            {
                var t = cornerTexts[i];
                // Empty or null teaser text hides every corner text.
                t.gameObject.SetActive(didSetTeaserText);
                t.text = teaserText;
                t.lineSpacing = textTooLong ? 0.75f : 1f;
            }
        }

        /// <summary>
        /// Reuses an earlier copy of the same source material. Otherwise it makes a copy and
        /// captures its fade color; Update later rewrites only that color's alpha, so the RGB stays
        /// as captured here.
        /// </summary>
        private Material GetCachedMaterial(Material sharedMaterial)
        {
            for (int i = 0; i < _fadeMaterialInstances.Count; i++)
            {
                var fi = _fadeMaterialInstances[i];
                if (fi.sharedMaterial == sharedMaterial)
                    return fi.materialInstance;
            }
            var newInstance = new MaterialInstance();
            newInstance.sharedMaterial = sharedMaterial;
            newInstance.materialInstance = new Material(sharedMaterial);
            newInstance.fadeColor = newInstance.materialInstance.GetColor(_fadeColorID);
            _fadeMaterialInstances.Add(newInstance);
            return newInstance.materialInstance;
        }

        private void OnDestroy()
        {
            // The copies made in Start go with the banner.
            if (_fadeMaterialInstances == null)
                return;
            for (int i = 0; i < _fadeMaterialInstances.Count; i++)
                Destroy(_fadeMaterialInstances[i].materialInstance);
        }

        class MaterialInstance
        {
            public Material sharedMaterial;
            public Material materialInstance;
            public Color fadeColor;
        }

        private void Update()
        {
            if (_fadingInTime < _fadeDuration)
            {
                _fadingInTime += Time.deltaTime;

                for (int i = 0; i < _fadeMaterialInstances.Count; i++)
                {
                    var m = _fadeMaterialInstances[i];

                    m.fadeColor.a = fadeInCurve.Evaluate(_fadingInTime);
                    m.materialInstance.SetColor(_fadeColorID, m.fadeColor);
                }

                if (_fadingInTime > _fadeDuration)
                {
                    for (int i = 0; i < fadeRenderers.Length; i++)
                    {
                        fadeRenderers[i].gameObject.SetActive(false);
                    }
                }

            }
            // From 80% of the fade onward (e.g. 0.8 s into a 1 s curve), the plate closes 5 ×
            // deltaTime of the remaining gap per frame, so it slows as it nears the target.
            if (_fadingInTime > _fadeDuration * 0.8f)
            {
                cornerPlateTransform.localPosition = Vector3.Lerp(cornerPlateTransform.localPosition, _cornerPlateTargetPosition, Time.deltaTime * 5f);
            }
        }
    }

    public class PlayDelayedAnimation : MonoBehaviour
    {
        public string animationToPlay;
        public float delay = 0.75f;
        
        /// <summary>
        /// WaitForSeconds runs on scaled time, so the delay stretches when Time.timeScale is
        /// lowered.
        /// </summary>
        private IEnumerator Start()
        {
            var animation = GetComponent<Animation>();
            yield return new WaitForSeconds(delay);
            animation.Play(animationToPlay);
        }
    }

    public class SmallBannerAspectChanger : MonoBehaviour
    {
        public Transform bottomPivot;
        
        private Vector2 defaultAspect = new Vector2(3f, 4f);

        private void Awake()
        {
            float aspectRatio = (float)Screen.width / (float)Screen.height;
            float ratio = defaultAspect.x / defaultAspect.y;

            // Example: 1080×1920 gives 0.5625 against 0.75, well past the 0.01 tolerance, so the
            // banner is realigned. 768×1024 gives exactly 0.75 and is left as built.
            if (Mathf.Abs(aspectRatio - ratio) > 0.01f)
            {
                ChangeRatio();

                var b = GetComponent<Banner>();
                if (b != null)
                {
                    //textbox size originally calculated with old default aspect
                    b.teaserTextBox.size -= 0.5f;
                }
            }
        }

        private void ChangeRatio()
        {
            var screenBottomLeft = BannerController.Instance.camera.ScreenToWorldPoint(Vector3.zero);
            // Moves the banner along its local up axis by the world-space gap between the screen's
            // bottom edge and bottomPivot. When the banner is unrotated, this puts the pivot on
            // that edge.
            transform.Translate(Vector3.up * (screenBottomLeft.y - bottomPivot.transform.position.y));

            var alternativePivots = GetComponentsInChildren<BannerAlternativeAspectPivot>();
            Vector3[] localPivotPositions = new Vector3[alternativePivots.Length];// this is in case there's scaling

            for (int i = 0; i < alternativePivots.Length; i++)
            {
                localPivotPositions[i] = (transform.InverseTransformPoint(alternativePivots[i].transform.position));
            }

            for (int i = 0; i < alternativePivots.Length; i++)
            {
                Vector3 v = transform.TransformPoint(localPivotPositions[i]);
                v.z = alternativePivots[i].transform.position.z;
                alternativePivots[i].transform.position = v;
            }

            BannerAlternativeAspectReposition[] reposition = GetComponentsInChildren<BannerAlternativeAspectReposition>();

            // Each element flagged applyReposition moves to its customLocalPosition but keeps its
            // own z.
            for (int i = 0; i < reposition.Length; i++)
            {
                if (reposition[i].applyReposition)
                {
                    Vector3 v = reposition[i].transform.localPosition;
                    Vector3 c = reposition[i].customLocalPosition;
                    c.z = v.z;
                    reposition[i].transform.localPosition = c;
                }
            }
        }
    }
}

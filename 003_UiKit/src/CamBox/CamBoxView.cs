/*
 * Drives the camera box shader from interactor states: stable states set alpha and black at once,
 * and transitions are lerped frame by frame in Update. The material must be assigned through
 * Material before states arrive, and its position is written each LateUpdate.
 */
using UniRx;
using UnityEngine;
using Zenject;

namespace UiKit.CamBox
{
    public class CamBoxView : MonoBehaviour 
    {
        private readonly int propPosition = Shader.PropertyToID("_pos");
        private readonly int propBlack = Shader.PropertyToID("_black");
        private readonly int propAlpha = Shader.PropertyToID("_alpha");
        
        [Inject]
        private ICamBoxInteractor interactor;
        
        private Material material;
        
        public Material Material
        {
            set
            {
                material = value;
                GetComponent<Renderer>().material = value;
            }
        }
        
        private float Black
        {
            set => material.SetFloat(propBlack, value);
        }
        
        private float Alpha
        {
            set => material.SetFloat(propAlpha, value);
        }

        private float timer;
        private float step;
        private float fromAlpha;
        private float fromBlack;
        private float toAlpha;
        private float toBlack;
        private bool calc;

        private void Start()
        {
            interactor.ObserveState.Subscribe(state =>
            {
                switch (state)
                {
                    case CamBoxState.StableState stable:
                        // Alpha is 0 only for Clear, and black is 1 only for Black.
                        Alpha = stable.Value == CamBoxState.CamBoxEnum.Clear ? 0 : 1;
                        Black = stable.Value == CamBoxState.CamBoxEnum.Black ? 1 : 0;
                        calc = false;
                        timer = 0;
                        break;
                    case CamBoxState.TransactionState transaction:
                        fromAlpha = transaction.From == CamBoxState.CamBoxEnum.Clear ? 0 : 1;
                        toAlpha = transaction.To == CamBoxState.CamBoxEnum.Clear ? 0 : 1;
                        // Black stays 1 when fading between Clear and Black, so only alpha moves:
                        // Clear to Black is alpha 0 to 1 with black 1, Black to Clear is alpha 1
                        // to 0 with black 1. Cubemap to Black instead keeps alpha 1 and moves
                        // black 0 to 1.
                        fromBlack = transaction.From == CamBoxState.CamBoxEnum.Black
                                  || (transaction.From == CamBoxState.CamBoxEnum.Clear && transaction.To == CamBoxState.CamBoxEnum.Black)
                            ? 1
                            : 0;
                        toBlack = transaction.To == CamBoxState.CamBoxEnum.Black
                                  || (transaction.From == CamBoxState.CamBoxEnum.Black && transaction.To == CamBoxState.CamBoxEnum.Clear)
                            ? 1
                            : 0;
                        // Timer runs from 0 to 1; Duration 2 gives step 0.5, so the fade takes
                        // about two seconds, while Duration 0 gives an infinite step and the
                        // target is set on the next frame.
                        step = 1.0f / transaction.Duration;
                        calc = true;
                        timer = 0;
                        break;
                }
            }).AddTo(this);
        }

        private void LateUpdate()
        {
            material.SetVector(propPosition, transform.position);
        }

        private void Update()
        {
            if (!calc)
            {
                return;
            }
            
            if (timer < 1)
            {
                Alpha = Mathf.LerpUnclamped(fromAlpha, toAlpha, timer);
                Black = Mathf.LerpUnclamped(fromBlack, toBlack, timer);
                timer += Time.deltaTime * step;
            }
            else
            {
                // Snaps to the exact target, since the last lerp step stops short of 1.
                Alpha = toAlpha;
                Black = toBlack;
                calc = false;
                timer = 0;
            }
        }
    }
}

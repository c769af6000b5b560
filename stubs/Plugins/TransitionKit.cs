// Stand-in for Prime31's TransitionKit plug-in. Nothing is drawn: the screen closes over the first half
// of the transition, onScreenObscured fires, and the delegate's coroutine opens it over the second half.
using System;
using System.Collections;
using UnityEngine;

namespace Prime31.TransitionKit
{
    public class TransitionKit : MonoBehaviour
    {
        public static event Action onScreenObscured;
        static TransitionKit _instance;

        public static TransitionKit instance
        {
            get
            {
                if (_instance == null)
                {
                    var go = new GameObject("TransitionKit");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<TransitionKit>();
                }
                return _instance;
            }
        }

        public void transitionWithDelegate(TransitionKitDelegate transitionKitDelegate)
        {
            StartCoroutine(Transition(transitionKitDelegate));
        }

        IEnumerator Transition(TransitionKitDelegate transitionKitDelegate)
        {
            var mask = transitionKitDelegate as ImageMaskTransition;
            yield return new WaitForSeconds(mask != null ? mask.duration / 2 : 0);
            if (onScreenObscured != null)
                onScreenObscured();
            StartCoroutine(transitionKitDelegate.onScreenObscured(this));
        }
    }

    public class ImageMaskTransition : TransitionKitDelegate
    {
        public Texture2D maskTexture;
        public float duration = 0.5f;
        public Color backgroundColor = Color.black;

        public Shader shaderForTransition() { return null; }
        public Mesh meshForDisplay() { return null; }
        public Texture2D textureForDisplay() { return maskTexture; }

        public IEnumerator onScreenObscured(TransitionKit transitionKit)
        {
            yield return new WaitForSeconds(duration / 2);
        }
    }
}

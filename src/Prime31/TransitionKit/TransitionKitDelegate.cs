/*
 * Declares the callbacks an object supplies to TransitionKit: a shader, a display mesh and
 * texture, and a coroutine that receives the TransitionKit instance.
 */
using UnityEngine;
using System.Collections;


namespace Prime31.TransitionKit
{
	public interface TransitionKitDelegate
	{
		Shader shaderForTransition();
		Mesh meshForDisplay();
		Texture2D textureForDisplay();
		IEnumerator onScreenObscured( TransitionKit transitionKit );
	}
}

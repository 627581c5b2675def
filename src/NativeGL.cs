/*
 * Reads the GPU's maximum texture size on Android by calling GLES20.glGetIntegerv through JNI.
 */
using UnityEngine;

public class NativeGL {
	public const string pluginName = "NativeGL";

	public static int GetMaxTextureSize()
	{
		using (AndroidJavaClass glesClass = new AndroidJavaClass("android.opengl.GLES20")) 
		using (AndroidJavaClass intBufferClass = new AndroidJavaClass("java.nio.IntBuffer")) {
			// One-int buffer receives the query result, read back from index 0.
			AndroidJavaObject intBuffer = intBufferClass.CallStatic<AndroidJavaObject>("allocate", 1);
			int GL_MAX_TEXTURE_SIZE = glesClass.GetStatic<int>("GL_MAX_TEXTURE_SIZE");
			glesClass.CallStatic("glGetIntegerv", GL_MAX_TEXTURE_SIZE, intBuffer);
			return intBuffer.Call<int>("get", 0);
		}

	}
}

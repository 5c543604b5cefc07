using System.Collections.Generic;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

[System.Serializable]
[CreateAssetMenu(menuName = "Assets/Create Sprite Animation Texture Container(テクスチャアニメーションを行うためのコンテナクラス)")]
public class SpriteAnimationTexContainer : ScriptableObject
{
	public float               end_wait_frame;
	public bool                loop = true;
	public List<AnimationFrame> animation_frame;
	public bool                enable_reset   = true;
	public int                 base_frame     = 30;
}

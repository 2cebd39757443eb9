/*
 * Loads a rank image texture from Resources, in a big or small size. The path is made from the
 * TextureType name and the rank string, and the result is null when the load gives nothing or not
 * a Texture2D.
 */
using UnityEngine;

// ランク表示（S, A, B ...）のテクスチャ
public class RankTextureManager {

	private const string PATH_FORMAT = "_Texture/{0}/{1}";

	// 大きいランク画像
	public static Texture2D GetTexture(string rank) {
		return _load(TextureType.RANK_TEXT_BIG, rank);
	}

	// 小さいランク画像
	public static Texture2D GetTextureSmall(string rank) {
		return _load(TextureType.RANK_TEXT_SMALL, rank);
	}

	private static Texture2D _load(TextureType type, string rank) {
		return Resources.Load(string.Format(PATH_FORMAT, type, rank), typeof(Texture2D)) as Texture2D;
	}
}

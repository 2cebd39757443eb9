/*
 * Hands out plain textures keyed by an asset type name and an image id plus version, caching one
 * texture per key and passing it to the requester's callback. Each loadTexture overload turns its
 * type and id into strings and starts the same coroutine. clear drops one type's cache so its next
 * requests make new textures.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// アセットバンドル（サーバー配信の画像）の読み込み管理
// 配信サーバーの画像は持たないので、読み込んだ画像は無地のテクスチャになる
public class AssetBundleManager : MonoBehaviour {

	// アイテムアイコンの種類
	public enum AssetType {
		NONE,
		ICON_ITEM_GIFT,
		ICON_ITEM_TREASURE,
	}

	public const int DEFAULT_IMAGE_ID = 0;			// 画像が無いときのID
	public const int DEFAULT_IMAGE_VERSION = 1;		// 画像が無いときのバージョン

	private const int TEXTURE_SIZE = 128;

	public static AssetBundleManager instance { get; private set; }

	////////////////////////////////////////////////////////////

	// 読み込み済みのテクスチャ（種類ごと）
	private Dictionary<string, Dictionary<string, Texture2D>> _textures = new Dictionary<string, Dictionary<string, Texture2D>>();

	////////////////////////////////////////////////////////////

	public void Awake() {
		instance = this;
	}

	// テクスチャの読み込み（読み込めたら要求元が残っていればコールバック）
	public void loadTexture(global::AssetType type, long id, int imageVersion, GameObject requester, CallbackLoadAssetBundle del) {
		StartCoroutine(_loadTexture(type.ToString(), id.ToString(), imageVersion, requester, del));
	}

	// 画像IDが文字列のもの（ログインボーナスなど）
	public void loadTexture(global::AssetType type, string id, int imageVersion, GameObject requester, CallbackLoadAssetBundle del) {
		StartCoroutine(_loadTexture(type.ToString(), id, imageVersion, requester, del));
	}

	public void loadTexture(AssetType type, long id, int imageVersion, GameObject requester, CallbackLoadAssetBundle del) {
		StartCoroutine(_loadTexture(type.ToString(), id.ToString(), imageVersion, requester, del));
	}

	// 種類ごとに読み込み済みのテクスチャを破棄
	public void clear(global::AssetType type) {
		_textures.Remove(type.ToString());
	}

	////////////////////////////////////////////////////////////

	private IEnumerator _loadTexture(string type, string id, int imageVersion, GameObject requester, CallbackLoadAssetBundle del) {
		// e.g. id 42 and version 1 give "42_1", so a new image version misses the cache and gets
		// its own texture.
		string key = string.Format("{0}_{1}", id, imageVersion);
		Texture2D tex = null;
		// On a hit nothing is yielded, so StartCoroutine runs the callback before loadTexture
		// returns; a miss delivers one frame later.
		if (!_textures.ContainsKey(type) || !_textures[type].TryGetValue(key, out tex)) {
			// 読み込み待ち
			yield return null;

			// 128x128 RGB24 with no mipmaps; its pixels are never set here.
			tex = new Texture2D(TEXTURE_SIZE, TEXTURE_SIZE, TextureFormat.RGB24, false);
			if (!_textures.ContainsKey(type)) {
				_textures.Add(type, new Dictionary<string, Texture2D>());
			}
			_textures[type][key] = tex;
		}

		// Unity's overloaded null check also treats a destroyed requester as null, so objects gone
		// during the wait get no callback.
		if (requester != null && del != null) {
			del(tex);
		}
	}
}

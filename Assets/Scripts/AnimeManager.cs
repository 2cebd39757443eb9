/*
 * Coroutine helpers that tween a Transform's local position or scale, a SpriteRoot or Material
 * color, and an LHSpriteManager size over time, reached through the static instance set in Awake.
 * Each must be run with StartCoroutine on an active MonoBehaviour. The wrappers (the one-target
 * AccelMove and the FadeIn/FadeOut overloads) start the inner coroutines on this component, so it
 * must stay active while they run. Most treat a default-valued argument as "not given" and fill it
 * from the target's current state, step once per frame, and end by snapping to the exact target.
 */
using UnityEngine;
using System.Collections;

public class AnimeManager : MonoBehaviour
{
    /// <summary>
    /// Assigned by whichever AnimeManager runs Awake last; null before any has run.
    /// </summary>
    public static AnimeManager instance { get; private set; } // Singleton

    /// <summary>
    /// Multiplying a color by this keeps its RGB and zeroes its alpha: white * alphaColor =
    /// (1,1,1,0), the transparent end of a fade.
    /// </summary>
    private Color alphaColor = new Color(1f, 1f, 1f, 0f);

    void Awake()
    {
        instance = this;
    }

	/// <summary>
	/// Linear move over restTime seconds. A zero start means the current local position. A zero
	/// diff means after - start, and a zero after means the current position. A non-zero diff
	/// overrides after, so passing Vector3.zero on purpose reads as "not given". Example: start
	/// (0,0,0), diff (10,0,0), restTime 1 gives (2.5,0,0) at time 0.25 and snaps to (10,0,0) at the
	/// end; restTime 0 jumps straight to after.
	/// </summary>
	public IEnumerator SimpleMove(
		Transform trans,
		float restTime = 0f,
		Vector3 start = default(Vector3),
		Vector3 after = default(Vector3),
		Vector3 diff = default(Vector3))
	{
        if (start == default(Vector3))
        {
            start = trans.localPosition;
        }

        if (diff == default(Vector3))
        {
            if (after == default(Vector3))
            {
                after = trans.localPosition;
            }
            diff = (after - start);
        }
        else
        {
            after = start + diff;
        }

        var time = 0f;
        trans.localPosition = start;

		while (time < restTime)
		{
		    trans.localPosition = start + diff * (time / restTime);
			// Waits one frame; adding Time.deltaTime afterwards makes the speed independent of
			// frame rate.
			yield return 0;
            if (trans == null) yield break;

			time += Time.deltaTime;
		}

        if (trans != null)
        {
            trans.localPosition = after;
        }
    }

	/// <summary>
	/// Starts from the transform's current local position; the full overload is started on this
	/// component and awaited.
	/// </summary>
	public IEnumerator AccelMove(
		Transform tran,
		Vector3 endPosition,
		Vector3 v0 = default(Vector3),
		float spring = -1f,
		float resist = -1f,
		float minVelocity = -1f)
	{
		yield return StartCoroutine(AccelMove(tran, tran.localPosition, endPosition, v0, spring, resist, minVelocity));
	}

	/// <summary>
	/// Spring-damper move in local units per frame, not per second: v += (end - pos) * spring, then
	/// v *= 1 - resist, then pos += v. Negative spring or resist become 0 and a negative
	/// minVelocity becomes 0.5, so with the default spring the loop never runs and the transform
	/// jumps to endPosition. Example: spring 0.1, resist 0.2, start 0, end 10, v0 0: the first
	/// frame gives v = 1, then 0.8, and pos 0.8.
	/// </summary>
	public IEnumerator AccelMove(
		Transform tran,
		Vector3 startPosition,
		Vector3 endPosition,
		Vector3 v0 = default(Vector3),
		float spring = -1f,
		float resist = -1f,
		float minVelocity = -1f)
	{
		if (spring < 0) spring = 0f;
		if (resist < 0) resist = 0f;
		if (minVelocity<0) minVelocity = 0.5f;

		tran.localPosition = startPosition;

		var v = v0;
        var diff = endPosition - startPosition;
		// minVelocity is compared with squared lengths, so the default 0.5 stops the motion once
		// both speed and remaining distance are about 0.707 or less.
		while (spring > 0f && (v.sqrMagnitude > minVelocity || diff.sqrMagnitude > minVelocity))
        {
            diff = endPosition - tran.localPosition;
            v += (diff) * spring;
			v *= 1f - resist;
			tran.localPosition += v;

			yield return 0;
            if (tran == null) yield break;

        }
        tran.localPosition = endPosition;
	}

    /// <summary>
    /// Starts a separate fade for each SpriteRoot under obj, skipping inactive children as
    /// GetComponentsInChildren does by default. It then waits time seconds instead of awaiting
    /// those fades. A clear (default) fadeColor becomes white.
    /// </summary>
    public IEnumerator FadeIn(
        GameObject obj,
        float time = 0f,
        Color fadeColor = default(Color),
        bool isSingle = false)
    {
        if (fadeColor == default(Color))
        {
            fadeColor = Color.white;
        }

        var srs = obj.GetComponentsInChildren<SpriteRoot>();
        foreach (var sr in srs)
        {
            StartCoroutine(FadeIn(sr, time, fadeColor, isSingle));
        }

        yield return new WaitForSeconds(time);
    }

    /// <summary>
    /// Fades from fadeColor at zero alpha up to fadeColor.
    /// </summary>
    public IEnumerator FadeIn(
        SpriteRoot sr,
        float time = 0f,
        Color fadeColor = default(Color),
        bool isSingle = false)
    {
        if (fadeColor == default(Color))
        {
            fadeColor = Color.white;
        }
        yield return StartCoroutine(ChangeColor(sr, time, fadeColor * alphaColor, fadeColor, isSingle));
    }

    /// <summary>
    /// Same fan-out as the GameObject FadeIn, ending each SpriteRoot at zero alpha.
    /// </summary>
    public IEnumerator FadeOut(
        GameObject obj,
        float time = 0f,
        Color fadeColor = default(Color),
        bool isSingle = false)
    {
        if (fadeColor == default(Color))
        {
            fadeColor = Color.white;
        }

        var srs = obj.GetComponentsInChildren<SpriteRoot>();
        foreach (var sr in srs)
        {
            StartCoroutine(FadeOut(sr, time, fadeColor, isSingle));
        }

        yield return new WaitForSeconds(time);
    }

    public IEnumerator FadeOut(
        SpriteRoot sr,
        float time = 0f,
        Color fadeColor = default(Color),
        bool isSingle = false)
    {
        if (fadeColor == default(Color))
        {
            fadeColor = Color.white;
        }
        yield return StartCoroutine(ChangeColor(sr, time, fadeColor, fadeColor * alphaColor, isSingle));
    }

    /// <summary>
    /// Linear color blend over time seconds; unless isSingle, both ends are halved first, the same
    /// 0.5 scaling as GetDoubleColor and LHCommonButton._getColor. The fraction 1 - restTime/time
    /// is taken before restTime drops, so the first frame shows before; time 0.5 with 0.1s elapsed
    /// gives 0.2 of the way. A time of 0 or less skips the loop and sets after at once.
    /// </summary>
    public IEnumerator ChangeColor(
        SpriteRoot sr, 
        float time = 0f,
        Color before = default(Color), 
        Color after = default(Color),
        bool isSingle = false)
    {
        if(!isSingle){
            before *= 0.5f;
            after *= 0.5f;
        }

        var restTime = time;
        var diffColor = after - before;

        while(restTime > 0f)
        {
            sr.SetColor( before + diffColor * (1f-restTime/time) );
            if (sr == null) yield break;

            restTime -= Time.deltaTime;

            yield return 0;
        }

        if (sr != null)
        {
            sr.SetColor(after);
        }
    }

    /// <summary>
    /// Same per-frame blend, written to the material's _Color shader property.
    /// </summary>
    public IEnumerator ChangeColor(
        Material mat,
        float time = 0f,
        Color before = default(Color),
        Color after = default(Color),
        bool isSingle = false)
    {
        if(isSingle){
            before *= 0.5f;
            after *= 0.5f;
        }

        var restTime = time;
        var diffColor = after - before;

        while(restTime > 0f)
        {
            mat.SetColor("_Color", before + diffColor * (1f-restTime/time) );
            if (mat == null) yield break;

            restTime -= Time.deltaTime;

            yield return 0;
        }

        if (mat != null)
        {
            mat.SetColor("_Color", after);
        }
    }

    /// <summary>
    /// A zero after ends at once with no change; a zero before reads the sprite's current width and
    /// height. Interpolates like ChangeColor and snaps to after at the end.
    /// </summary>
    public IEnumerator ChangeSize(
        LHSpriteManager sprite, 
        float time = 0f,
        Vector2 before = default(Vector2), 
        Vector2 after = default(Vector2))
    {
        if (after == Vector2.zero)
        {
            yield break;
        }

        if (before == Vector2.zero)
        {
            before = new Vector2(sprite.width, sprite.height);
        }
        
        var restTime = time;
        
        while(restTime > 0f)
        {
            var size = before + (1f-restTime/time) * (after - before);
            sprite.SetSize(size.x, size.y);
            if (sprite == null) yield break;

            restTime -= Time.deltaTime;

            yield return 0;
        }

        if (sprite != null)
        {
            sprite.SetSize(after.x, after.y);
        }
    }
    
    /// <summary>
    /// A zero target ends the coroutine at once, so zero scale cannot be tweened to; a zero before
    /// means the current localScale.
    /// </summary>
    public IEnumerator ChangeScale(
        Transform trans, 
        float time = 0f,
        Vector3 before = default(Vector3), 
        Vector3 after = default(Vector3))
    {
        if (after == Vector3.zero)
        {
            yield break;
        }

        if (before == Vector3.zero)
        {
            before = trans.localScale;
        }
        
        var restTime = time;
        
        while(restTime > 0f)
        {
            trans.localScale = before + (1f-restTime/time) * (after - before);
            if (trans == null) yield break;

            restTime -= Time.deltaTime;

            yield return 0;
        }

        if (trans != null)
        {
            trans.localScale = after;
        }
    }

}

/*
 * Shows the gun camera's render texture in a panel. A click toggles it between its configured
 * anchor and size and a centred full-screen view, and drags rotate the gun camera. Toggle animates
 * anchor and stretch with tweens and raises the panel's depth to 9000 while it is enlarged. Reset
 * snaps back to the configured layout at depth 90 without animating.
 */
using UnityEngine;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using jalriNor.Unity;

public class WeaponTextureHolder : NGUICompHolder
{
    /// <summary>
    /// Follows the last Toggle; MainState reads it to shrink the view before leaving.
    /// </summary>
    public bool fullScreen = false;
    /// <summary>
    /// When false, clicks on the texture do not toggle, but drags still rotate.
    /// </summary>
    public bool canToggle = true;

    public WeaponTextureHolder(string prefabName)
        : base(prefabName)
    { }
    public WeaponTextureHolder(string prefabName, Vector2 relativeOffset, Vector2 relativeSize, bool canToggle = true)
        : base(prefabName, relativeOffset, relativeSize) {
        this.canToggle = canToggle;
    }

    public override void Init()
    {
        base.Init();
        GetComponent<UITexture>("weapontexture").mainTexture = SingletonScript<GunCamera>.Instance.renderTexture;
    }

    public override void OnClick(GameObject go)
    {
        switch (go.name)
        {
            case "weapontexture":
                if (canToggle) {
                    Toggle();
                }
                break;
        }
    }

    public override void OnDrag(GameObject go, Vector2 delta)
    {
        switch (go.name)
        {
            case "weapontexture":
                // The vertical drag is inverted unless the scene-man object exists and is active.
                if (WeaponDetailHolder.sSceneManGo != null && WeaponDetailHolder.sSceneManGo.active)
                {
                    SingletonScript<GunCamera>.Instance.Rotate(delta);
                }
                else {
                    delta.y = -delta.y;
                    SingletonScript<GunCamera>.Instance.Rotate(delta);
				}
				
				// After rotating, the camera's vertical velocity keeps its size but takes its sign
				// from the horizontal drag: velocity.y of -2 with delta.x of 5 becomes 2. A
				// delta.x of 0 counts as negative.
				float y = SingletonScript<GunCamera>.Instance.velocity.y;
				
				SingletonScript<GunCamera>.Instance.velocity.y = Mathf.Abs(y) * (delta.x > 0 ? 1 : -1);
                break;
        }
    }

    public void Reset() {
        fullScreen = false;

        go.transform.GetComponent<UIAnchor>().relativeOffset = relativeOffset;
        go.transform.GetComponent<UIStretch>().relativeSize = relativeSize;
        go.GetComponent<UIPanel>().depth = 90;
    }

    public void Toggle()
    {
        // Flips first, so the branch below follows the new state. Growing raises the depth at once
        // and tweens from the configured anchor and size to the centre and full size over 0.5 s.
        fullScreen = !fullScreen;

        if (fullScreen)
        {
            go.GetComponent<UIPanel>().depth = 9000;

            TweenAnchor ta = go.transform.GetComponent<TweenAnchor>();
            ta.from = relativeOffset;
            ta.to = new Vector2(0.5f, 0.5f);
            ta.duration = 0.5f;
            ta.ResetToBeginning();
            ta.enabled = true;

            TweenStretch ts = go.transform.GetComponent<TweenStretch>();
            ts.from = relativeSize;
            ts.to = new Vector2(1f, 1f);
            ts.duration = 0.5f;
            ts.ResetToBeginning();
            ts.enabled = true;
        }
        else
        {
            TweenAnchor ta = go.transform.GetComponent<TweenAnchor>();
            ta.from = new Vector2(0.5f, 0.5f);
            ta.to = relativeOffset;
            ta.duration = 0.3f;
            ta.ResetToBeginning();
            ta.enabled = true;

            TweenStretch ts = go.transform.GetComponent<TweenStretch>();
            ts.from = new Vector2(1f, 1f);
            ts.to = relativeSize;
            ts.duration = 0.3f;
            ts.ResetToBeginning();
            ts.enabled = true;
            // Depth drops back to 90 only after the 0.3 s shrink tween, so the panel stays on top
            // until it has finished shrinking; a grow within that time keeps it on top.
            SingletonScript<Handler>.Instance.HandleDelay(() =>
            {
                if (!fullScreen)
                {
                    go.transform.GetComponent<UIPanel>().depth = 90;
                }
            }, 0.3f);
        }
    }
}

/*
 * Runs the startup splash. Logo 1 fades in, holds, then fades out, after which LoadingUI replaces
 * the logos and, after one frame end, every controller object is activated. Start zeroes both
 * panels' alpha and hides the controllers, and Update steps through the flags. With IsUse360Logo
 * false, logo 1 is skipped and Update goes straight to the loading step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShowLogoMgr : MonoBehaviour
{
    public bool IsUse360Logo;
    public List<GameObject> controller;
    public GameObject showLogo1;
    public GameObject showLogo2;
    public GameObject LoadingUI;
    private UIPanel uipanel1;
    private UIPanel uipanel2;

    /// <summary>
    /// Hold time once logo 1 is fully visible.
    /// </summary>
    private float showLogo1Time = 0.8f;
    private float showLogo2Time = 0.8f;
    private bool IsShowLogo1 = true;
    private bool IsShowLogo2 = false;
    private bool IsLogo1AlphaAdd = true;
    private bool IsLogo2AlphaAdd = true;

    void Start()
    {
        IsShowLogo1 = true;
        IsLogo1AlphaAdd = true;
        IsShowLogo2 = false;
        IsLogo2AlphaAdd = true;

        // Both logos must be assigned; otherwise no panels are set up and Update does nothing.
        if (showLogo1 != null && showLogo2 != null)
        {
            uipanel1 = showLogo1.GetComponent<UIPanel>();
            if (uipanel1 == null)
            {
                uipanel1 = showLogo1.AddComponent<UIPanel>();
            }
            uipanel1.alpha = 0;

            uipanel2 = showLogo2.GetComponent<UIPanel>();
            if (uipanel2 == null)
            {
                uipanel2 = showLogo2.AddComponent<UIPanel>();
            }
            uipanel2.alpha = 0;

            showLogo1.SetActive(true);
            showLogo2.SetActive(false);
            LoadingUI.SetActive(false);
            SetController(false);
        }

        if (!IsUse360Logo)
        {
            showLogo1.SetActive(false);
            showLogo2.SetActive(true);

            IsShowLogo1 = false;
            IsShowLogo2 = true;
            IsLogo2AlphaAdd = true;
        }
    }

    void Update()
    {
        if (showLogo1 != null && showLogo2 != null)
        {
            if (IsShowLogo1)
            {
                if (IsLogo1AlphaAdd)
                {
                    if (uipanel1.alpha < 1.0f)
                    {
                        // At 1.2 per second, a fade from 0 to 1 takes about 0.83 s, so the full
                        // logo 1 sequence lasts about 0.83 + 0.8 + 0.83 s.
                        uipanel1.alpha += 1.2f * Time.deltaTime;
                    }
                    else
                    {
                        IsLogo1AlphaAdd = false;
                    }
                }
                else
                {
                    // The hold countdown starts only after the fade-in ends; once it reaches zero,
                    // the fade-out continues every frame.
                    showLogo1Time -= Time.deltaTime;
                    if (showLogo1Time <= 0)
                    {
                        uipanel1.alpha -= 1.2f * Time.deltaTime;
                        if (uipanel1.alpha <= 0)
                        {
                            showLogo1.SetActive(false);
                            showLogo2.SetActive(true);

                            IsShowLogo1 = false;
                            IsShowLogo2 = true;
                            IsLogo2AlphaAdd = true;
                        }
                    }
                }
            }

            // Logo 2 is never faded: the frame it is reached, it is hidden and LoadingUI takes
            // over.
            if (IsShowLogo2)
            {
                // Without LoadingUI, the flag is still cleared, so the controllers are never
                // activated.
                if (LoadingUI != null)
                {
                    LoadingUI.SetActive(true);
                    showLogo2.SetActive(false);
                    StartCoroutine(StartLoadingAction());
                }
                // Clearing the flag ensures the loading coroutine starts only once.
                IsShowLogo2 = false;
            }
        }
    }

    IEnumerator StartLoadingAction()
    {
        // The wait lets the frame that showed LoadingUI finish before the controllers switch on.
        yield return new WaitForEndOfFrame();
        SetController(true);
    }

    void SetController(bool isActive)
    {
        // A null or empty list leaves nothing to toggle.
        if (controller != null && controller.Count > 0)
        {
            for (int i = 0; i < controller.Count; i++)
            {
                controller[i].SetActive(isActive);
            }
        }
    }
}

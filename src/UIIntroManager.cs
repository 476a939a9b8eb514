/*
 * Runs the startup sequence of logo, intro animation, title and loading screen, then loads the
 * Game scene. Update fades a full-screen sprite under m_fadeInOut each frame in the direction set
 * by m_fade. When the fade ends, the method named in m_methodName is invoked by name, so each
 * Start/End step stores the next step's name before it begins a fade. Clicks skip the intro or the
 * title, and ending the intro also fades out its sound.
 */
using UnityEngine;

public class UIIntroManager : MonoBehaviour {

    public AudioSource m_soundIntro = null;
    public GameObject m_fadeInOut = null;
    public GameObject m_logo = null;
    public GameObject m_intro = null;
    public GameObject m_title = null;
    public GameObject m_loading = null;
    public UISprite m_background = null;

    /// <summary>
    /// 0 keeps Update fading the overlay toward clear, 1 toward opaque; set by FadeIn or FadeOut
    /// when called with full false.
    /// </summary>
    private int m_fade = 0;
    /// <summary>
    /// Step invoked by name when the running fade finishes; empty means nothing is invoked, so
    /// renaming a step method breaks the chain.
    /// </summary>
    private string m_methodName;
    private bool m_IntroPlay;
    private bool m_TitlePlay;

    private bool m_muting;

    // Use this for initialization
    void Start () {
      GlobalAchievement.Init();
      
      GlobalStorage.Initialize();

	  m_IntroPlay = false;
      m_TitlePlay = false;

      m_muting = false;

      SetActiveFadeInOut(true);
      SetActiveLogo(false);
      SetActiveIntro(false);
      SetActiveTitle(false);
      SetActiveLoading(false);

      StartLogo();

	  // Only 4:3 (1024x768 gives 1.333) and 16:9 (1920x1080 gives 1.778) get a fitted background;
	  // other ratios keep its current scale.
	  float ratio = (float)Screen.width / Screen.height;
      
	  if (ratio > 1.3f && ratio < 1.4)
      {
          m_background.transform.localScale = new Vector3(1034f, 778f, 1);  
      }
      else if (ratio > 1.7f && ratio < 1.8)
      {
          m_background.transform.localScale = new Vector3(1140f, 650f, 1);        
      }


    }
	
	// Update is called once per frame
	void Update () {

      if (m_fade == 0)
      {
          FadeIn(false);
      }
      else if (m_fade == 1)
      {
          FadeOut(false);
      }

      // 인트로
      if (m_IntroPlay == true)
      {
          if(m_intro.animation.isPlaying == false)
          {
              m_IntroPlay = false;

              EndIntro();
          }
      }

      // 사운드
      if (m_muting == true)
      {
          if(m_soundIntro.isPlaying == true)
          {
              // Loses 0.5 volume per second, so a full-volume clip falls silent about two seconds
              // after the intro ends.
              m_soundIntro.volume -= Time.deltaTime * 0.5f;
              if (m_soundIntro.volume <= 0.0f)
              {
                  m_soundIntro.volume = 0.0f;

                  m_soundIntro.Stop();
              }
          }
      }


      // A click during the intro or title skips straight to the fade that starts the next step.
      if(Input.GetMouseButtonUp(0) == true)
      {
          if(m_IntroPlay == true)
          {
              EndIntro();
          }
          else if(m_TitlePlay == true)
          {
              EndTitle();
          }
      }
	}

    private void SetActiveFadeInOut(bool b)
    {
        NGUITools.SetActive(m_fadeInOut, b);
    }

    private void SetActiveLogo(bool b)
    {
        NGUITools.SetActive(m_logo, b);
    }

    private void SetActiveIntro(bool b)
    {
        NGUITools.SetActive(m_intro, b);
    }

    private void SetActiveTitle(bool b)
    {
        NGUITools.SetActive(m_title, b);
    }


    private void SetActiveLoading(bool b)
    {
        NGUITools.SetActive(m_loading, b);
    }


    // 처음 페이드 어웃에 블랙상태
    private void StartLogo()
    {
        // Overlay starts fully opaque, so the logo is revealed by the fade-in that follows.
        FadeOut(true);

        SetActiveLogo(true);

        m_methodName = "EndLogo";

        FadeIn(false);
    }

    private void EndLogo()
    {
        m_methodName = "StartIntro";
        FadeOut(false);
    }


    private void StartIntro()
    {
        SetActiveLogo(false);

        FadeIn(false);

        SetActiveIntro(true);

        if(m_soundIntro.isPlaying == false)
        {
            m_soundIntro.Play();
        }

        m_IntroPlay = true;
    }

    private void EndIntro()
    {
        m_methodName = "StartTitle";
        FadeOut(false);

        m_IntroPlay = false;

        m_muting = true;
    }

    private void StartTitle()
    {
        SetActiveIntro(false);

        // No follow-up step: the title stays up until a click calls EndTitle.
        m_methodName = string.Empty;

        FadeIn(false);

        SetActiveTitle(true);

        m_TitlePlay = true;
    }

    private void EndTitle()
    {
        m_methodName = "StartLoading";
        FadeOut(false);

        m_TitlePlay = false;
    }

    private void StartLoading()
    {
        SetActiveTitle(false);

        m_methodName = "StartGame";
        FadeIn(false);

        SetActiveLoading (true);       
    }

    private void StartGame()
    {
        Application.LoadLevel("Game");
    }

    private void FadeIn(bool full)
    {
        // The alpha of this sprite is the fade state; 0 is clear and 1 is opaque.
        UIWidget tweener = m_fadeInOut.GetComponentInChildren<UISlicedSprite>();

        Color color = tweener.color;

        // full jumps straight to clear without touching m_fade or invoking a step.
        if(full == true)
        {
            color.a = 0.0f;
            tweener.color = color;

            return;
        }

        m_fade = 0;

        // Once clear, later calls return early, so the step is invoked only on the frame the alpha
        // crosses 0.
        if (color.a <= 0.0f)
            return;

        // At 0.5 per second, a fade from opaque takes about two seconds.
        color.a -= Time.deltaTime * 0.5f;

        if(color.a <= 0.0f)
        {
            color.a = 0.0f;

            if (m_methodName.Length > 0)
                Invoke(m_methodName, 0.0f);
        }

        tweener.color = color;
    }

    private void FadeOut(bool full)
    {
        UIWidget tweener = m_fadeInOut.GetComponentInChildren<UISlicedSprite>();

        Color color = tweener.color;

        if(full == true)
        {
            color.a = 1.0f;
            tweener.color = color;
            return;
        }

        m_fade = 1;

        
        if (color.a >= 1.0f)
            return;

        color.a += Time.deltaTime * 0.5f;

        if(color.a >= 1.0f)
        {
            color.a = 1.0f;

            if(m_methodName.Length > 0)
                Invoke(m_methodName, 0.0f);
        }

        tweener.color = color;
    }
}

/*
 * Draws a full-screen ripple post-effect while the current vehicle's nitro is on. Awake bakes the
 * waveform curve into a 2048-pixel gradient texture and builds the material. EnableEffect, called
 * from outside, checks nitro for the current game mode and schedules StartEffect. That coroutine
 * feeds shader parameters each frame until nitro ends. OnRenderImage uses the material only while
 * the effect is enabled and the wave time is below 1. The controllers are looked up by name in
 * LinkObject, which has to have run before EnableEffect can check nitro.
 */
using UnityEngine;
using System.Collections;
using Control;
using Global;

namespace Etc
{
   public class RippleEffect : SceneWithAsset 
   {
      #region Inspector Plied Variables

      [SerializeField]
      private Camera            m_Camera;
      [SerializeField]
	  private Color             m_ReflectionColor = Color.gray;
      [SerializeField, Range(1.0f, 3.0f)]
      private float             m_WaveSpeed = 1.25f;
      [SerializeField]
      private Shader            m_RippleEffectShader;
      /// <summary>
      /// Wave height over normalized time 0 to 1, sampled into the gradient texture. The keys swing
      /// around 0.5 with shrinking size and settle at 0.5.
      /// </summary>
      [SerializeField]
      private AnimationCurve    waveform = new AnimationCurve 
      (
         new Keyframe( 0.00f, 0.5f,  0, 0 ),
         new Keyframe( 0.05f, 1.0f,  0, 0 ),
         new Keyframe( 0.15f, 0.1f,  0, 0 ),
         new Keyframe( 0.25f, 0.8f,  0, 0 ),
         new Keyframe( 0.35f, 0.3f,  0, 0 ),
         new Keyframe( 0.45f, 0.6f,  0, 0 ),
         new Keyframe( 0.55f, 0.4f,  0, 0 ),
         new Keyframe( 0.65f, 0.55f, 0, 0 ),
         new Keyframe( 0.75f, 0.46f, 0, 0 ),
         new Keyframe( 0.85f, 0.52f, 0, 0 ),
         new Keyframe( 0.99f, 0.50f, 0, 0 )
      );

      [Header("Camera")]
      [SerializeField]
      private string    m_DriveControllerName = null;
      [SerializeField]
      private string    m_LorvovanFlightControlName = null;
      [SerializeField]
      private string    m_LightroneControlName = null;
      
      #endregion Inspector-Plied Variables

      
      #region Private Variables

      private WhiteCityCarControl		    mDriveControl;
      private WhiteCityFlightControl        mFlightControl;
      
      private Texture2D         rippleTexture;
      private Material          rippleMaterial;

      private float             rippleWaveTime;
      private bool              isEnabled;

      #endregion Private Variables

      void Awake()
      {
         // Requires an object named "Test Scene" carrying TestScene. When its flag is set, the
         // stored controller names lose their "(Clone)" suffix before LinkObject looks them up.
         TestScene start = GameObject.Find("Test Scene").GetComponent<TestScene>();

         if (start.m_Test == true)
         {
            ChangeObjectName();
         }

         // Create the gradient texture at run-time
         rippleTexture = new Texture2D(2048, 1, TextureFormat.Alpha8, false);
         rippleTexture.wrapMode = TextureWrapMode.Clamp;
         rippleTexture.filterMode = FilterMode.Bilinear;

         for (int i = 0; i < rippleTexture.width; ++i)
         {
            // Pixel i samples the curve at t = i / 2048, so pixel 1024 reads t = 0.5. The height
            // goes into every channel, and the Alpha8 format keeps only alpha.
            float t = 1.0f / rippleTexture.width * i;
            float h = this.waveform.Evaluate(t);
            rippleTexture.SetPixel(i, 0, new Color(h, h, h, h));
         }

         // Apply uploads the written pixels to the GPU. Without it the shader would sample texture
         // data that lacks the curve.
         rippleTexture.Apply();

         // Create the material at run-time
         this.rippleMaterial = new Material(this.m_RippleEffectShader);
         // DontSave keeps this run-time material out of scene saving and automatic unloading,
         // which is why OnDestroy destroys it and the texture explicitly.
         this.rippleMaterial.hideFlags = HideFlags.DontSave;
         this.rippleMaterial.SetTexture("_GradTex", rippleTexture);
         StartCoroutine(WaitLoading(true));
      }

      void OnDestroy()
      {
         Destroy(rippleMaterial);
         Destroy(rippleTexture);
      }

      protected override void ChangeObjectName()
      {
         // Removes every "(Clone)" occurrence from each lookup name so GameObject.Find matches the
         // objects by their plain names.
         m_DriveControllerName = m_DriveControllerName.Replace("(Clone)", string.Empty);
         m_LorvovanFlightControlName = m_LorvovanFlightControlName.Replace("(Clone)", string.Empty);
         m_LightroneControlName = m_LightroneControlName.Replace("(Clone)", string.Empty);
      }

      // Animate waves when call at the outside
      public void EnableEffect()
      {
         // isEnabled blocks a second start while a ripple coroutine is running. Only the end of
         // that coroutine clears it.
         if (isEnabled == true)
         {
            return;
         }
      
         // In any mode other than drive or flight, no nitro check applies and the effect starts
         // unconditionally.
         if (GlobalInstance.Instance.CurrentGameMode == GameMode.Game_Drive)
         {
            if (mDriveControl.OnNitro == false)
            {
               return;
            }
         }
         else if (GlobalInstance.Instance.CurrentGameMode == GameMode.Game_Flight)
         {
            if (mFlightControl.OnNitro == false) 
            {
               return;
            }
         }

         isEnabled = true;
         // Invoke finds StartEffect by its name string, so the method must keep that name.
         Invoke("StartEffect", 0.1f);
      }

      protected override void LinkObject()
      {
         // Both flight controllers are looked up, but only the one matching the selected drone is
         // kept. The drive controller is always linked, and the shared link counter rises once per
         // call.
         mDriveControl = GameObject.Find(m_DriveControllerName).GetComponent<WhiteCityCarControl>();

         GameObject flightControl = GameObject.Find(m_LorvovanFlightControlName);
         GameObject LightOneFlightControl = GameObject.Find(m_LightroneControlName);
      
         if (GlobalInstance.Instance.SelectDrone == DroneType.Lorvovan)
         {
            this.mFlightControl = flightControl.GetComponent<WhiteCityFlightControl>();
         }
         else
         {
            this.mFlightControl = LightOneFlightControl.GetComponent<WhiteCityFlightControl>();
         }

         ++GlobalInstance.Instance.CurrentLinkObjectCount;
      }
      
      // Apply the effect to the whole screen
      void OnRenderImage( RenderTexture source, RenderTexture destination )
      {
         // Blitting without a material copies the frame unchanged. The ripple pass stops once the
         // wave time reaches 1, even while the coroutine keeps waiting for nitro to end.
         if( this.isEnabled == true && this.rippleWaveTime < 1.0f )
         {
            Graphics.Blit( source, destination, this.rippleMaterial );
         }
         else
         {
            Graphics.Blit( source, destination );
         }
      }

      // Start Method
      void StartEffect()
      {
         StartCoroutine( UpdateShaderParameters() );
      }
   
      // Update parameters required for effect creation
      IEnumerator UpdateShaderParameters()
      {
         bool isEnd = false;
         this.rippleWaveTime = 0.0f;

         while (isEnd == false)
         {
            // The first pass after yielding uses wave time 0. Each later pass adds that frame's
            // delta, so one wave spans about one second of frames.
            yield return 0;
         
            if (this.rippleWaveTime < 1.0f)
            {
               // The drop sits at the screen centre in aspect-scaled coordinates. For a 16:9
               // camera x = 0.5 × 1.778 ≈ 0.889, and z carries the elapsed wave time.
               this.rippleMaterial.SetVector( "_Drop1", new Vector4( 0.5f * m_Camera.aspect, 0.5f, this.rippleWaveTime, 0.0f ) );
               this.rippleMaterial.SetColor( "_Reflection", m_ReflectionColor );
               // The third component is the reciprocal of the wave speed, so the default 1.25
               // gives 0.8.
               this.rippleMaterial.SetVector( "_Params1", new Vector4( this.m_Camera.aspect, 1, 1.0f / this.m_WaveSpeed, 0.0f ) );
            }

            this.rippleWaveTime += Time.deltaTime;
            
            // Any mode other than drive reads the flight controller here. The loop ends only when
            // nitro is off, so isEnabled stays true for the whole nitro run.
            if (GlobalInstance.Instance.CurrentGameMode == GameMode.Game_Drive)
            {
               if (this.mDriveControl.OnNitro == false)
               {
                  isEnd = true;
               }
            }
            else
            {
               if (this.mFlightControl.OnNitro == false)
               {
                  isEnd = true;
               }
            }
         }

         this.isEnabled = false;
      }
   }
}

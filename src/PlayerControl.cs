/*
 * Holds the player's hit points, blade trail and particle effects, and sound playback, and builds
 * the jump states the player uses. The HP and sound methods depend on Start, which fetches the HP
 * slider by tag, the Animator and the AudioSource, and creates the states. Every sound method
 * shares one AudioSource, so pitch set by one call carries into the next unless another call
 * randomizes or resets it.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{

    public float jumpAmount = 5;
    public float minJumpForce = -5;
    public float maxJumpForce = 13;
    public SliderTimerColor hpSlider;
    public int HP = 100;
    public TextVisibleTemp showHP;
    public ParticleSystem fire;
    public ParticleSystem summon1;
    public ParticleSystem summon2;
    public TrailRenderer t1;
    public TrailRenderer t2;
    public TrailRenderer f1;
    public TrailRenderer f2;
    public SpriteRenderer target;
    public AudioClip fight;
    public AudioClip ken;
    public AudioClip bo;
    public AudioClip shuriken;
    public AudioClip revive;
    public AudioClip miss;
    public AudioClip jump;
    AudioSource audioSource;

    public NormalJump normalJump;
    public FallingJump fallingJump;
    public FallingJump die;

    [HideInInspector]
    public Animator anim;

    void Start()
    {
        // The HP slider is looked up by the "HP" tag at start, which replaces any value set in the
        // Inspector.
        hpSlider = GameObject.FindGameObjectWithTag("HP").GetComponent<SliderTimerColor>();
        this.anim = GetComponent<Animator>();
        BladeTrailsActive(false);
        HP = 100;
        audioSource = GetComponent<AudioSource>();

        target.enabled = true;

        this.normalJump = new NormalJump(null);
        this.fallingJump = new FallingJump(0.3f);
        this.die = new FallingJump(0f);
    }

    public void RestoreLife()
    {
        HP = 100;
        showHP.Show(2.5f,"+100hp");
        hpSlider.setTime(HP,100);
    }

    public void TakeLife(int value)
    {
        // HP has no lower bound. HP 30 with value 50 gives -20, which shows as "-50hp" and reaches
        // the slider as -20 of 100.
        HP -= value;
        showHP.Show(2,"-"+value.ToString()+"hp");
        hpSlider.setTime(HP,100);
    }

    public void BladeTrailsActive(bool value)
    {
        // Turning trails on shows one pair: f1/f2 while the power button is active, otherwise
        // t1/t2. Turning them off hides all four.
        if(value)
        {
            if(MainControl.Instance.PowerButton.Active)
            {
                t1.enabled = !value;
                t2.enabled = !value;
                f1.enabled = value;
                f2.enabled = value;
            }
            else
            {
                t1.enabled = value;
                t2.enabled = value;
                f1.enabled = !value;
                f2.enabled = !value;
            }
        }
        else
        {
            t1.enabled = value;
            t2.enabled = value;
            f1.enabled = value;
            f2.enabled = value;
        }
    }

    public void FireActive(bool value)
    {
        fire.enableEmission = value;
    }

    public void SummonActive(bool value)
    {
        summon1.enableEmission = value;
        summon2.enableEmission = value;
    }

    public void PlaySoundRevive()
    {
        // Each sound method returns early while sound is off, which leaves volume and pitch
        // untouched.
        if(!MainControl.Instance.IsSoundOn)
        {
            return;
        }
        audioSource.volume = 1;
        audioSource.PlayOneShot(revive,1);
    }

    public void PlaySoundBO()
    {
        if(!MainControl.Instance.IsSoundOn)
        {
            return;
        }
        audioSource.volume = 1;
        audioSource.pitch = Random.Range(1f, 1.4f);
        audioSource.PlayOneShot(bo,1);
    }

    public void PlaySoundKen()
    {
        if(!MainControl.Instance.IsSoundOn)
        {
            return;
        }
        // Ken and shuriken sounds raise the shared pitch after playing, so rapid hits climb in
        // pitch until incPitch wraps it.
        audioSource.volume = 0.7f;
        audioSource.PlayOneShot(ken,1);
        incPitch();
    }

    public void PlaySoundShuriken()
    {
        if(!MainControl.Instance.IsSoundOn)
        {
            return;
        }
        audioSource.volume = 0.7f;
        audioSource.PlayOneShot(shuriken,1);
        incPitch();
    }

    public void PlaySoundMiss()
    {
        if(!MainControl.Instance.IsSoundOn)
        {
            return;
        }
        audioSource.volume = 1;
        audioSource.PlayOneShot(miss,1);
    }

    public void PlaySoundJump()
    {
        if(!MainControl.Instance.IsSoundOn)
        {
            return;
        }
        audioSource.volume = 1.25f;
        audioSource.PlayOneShot(jump,1);
    }

    public void ResetPitch(float value)
    {
        audioSource.pitch = value;
    }

    public void PlaySoundFight()
    {
        if(!MainControl.Instance.IsSoundOn)
        {
            return;
        }
        audioSource.volume = 0.7f;
        audioSource.pitch = Random.Range(0.8f, 1.2f);
        // PlayDelayed plays the clip assigned to the AudioSource itself, not one of the clip
        // fields, after 0.18 seconds.
        audioSource.PlayDelayed(0.18f);
    }

    private void incPitch()
    {
        // Pitch steps by 0.2 and wraps once it passes 1.8. For example, 1.7 becomes 1.9, which
        // resets to 1.
        audioSource.pitch+=0.2f;
        if(audioSource.pitch>1.8f)
        {
            audioSource.pitch = 1;
        }
    }
}

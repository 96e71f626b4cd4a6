/*
 * Drives rain and snow effects. Each frame it keeps the rain particle object 10 units above the
 * main camera and sets the rain and thunder volume. The other methods start or stop the particle
 * systems and sounds, and ask weatherData to set or clear clouds.
 */
using UnityEngine;

[System.Serializable]
public class RainVars : MonoBehaviour
{
    public DayControl weatherData;
    public GameObject rainParticles;
    public ParticleSystem rainShape;
    public ParticleSystem snowShape;
    public bool isRaining;
    public bool isDanger;
    public AudioSource audioRain;
    public AudioSource audioThunder;
    public float rainVolume;

    public new virtual void Update()
    {
        // Nothing moves and no volume changes until MainVars.started is set.
        if (MainVars.started)
        {
            var camPos = Camera.main.transform.position;
            rainParticles.transform.position = new Vector3(camPos.x, camPos.y + 10, camPos.z);

            if (audioRain != null && audioRain.isPlaying)
            {
                // While MainVars.isLoud is set, both sources play at a fifth of rainVolume, so 0.5
                // becomes 0.1; thunder volume is updated only while the rain audio is playing.
                var newVolume = rainVolume;

                if (MainVars.isLoud)
                    newVolume *= 0.2f;

                audioRain.volume = newVolume;

                if (audioThunder != null)
                    audioThunder.volume = newVolume;
            }
        }
    }

    public virtual void rainClouds()
    {
        weatherData.setClouds();
    }

    public virtual void rainPlay()
    {
        if (audioRain != null)
            audioRain.Play();
        if (rainShape != null)
            rainShape.Play();
    }

    public virtual void snowPlay()
    {
        if (snowShape != null)
            snowShape.Play();
    }

    /// <summary>
    /// rainStop and snowStop both call clearClouds, whether or not the other effect is still
    /// playing.
    /// </summary>
    public virtual void rainStop()
    {
        if (audioRain != null)
            audioRain.Stop();
        if (rainShape != null)
            rainShape.Stop();

        weatherData.clearClouds();
    }

    public virtual void snowStop()
    {
        if (snowShape != null)
            snowShape.Stop();

        weatherData.clearClouds();
    }

    public virtual void thunderPlay()
    {
        if (audioThunder != null)
            audioThunder.Play();
    }

    public virtual void clearAll()
    {
        if (rainShape.isPlaying)
            rainShape.Clear();

        if (snowShape.isPlaying)
            snowShape.Clear();
    }

    public new virtual void Main()
    {
    }
}

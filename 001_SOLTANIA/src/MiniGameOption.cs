/*
 * Holds up to three child objects as the visual states of one minigame option, and scales its
 * particle systems to the screen height.
 */
using UnityEngine;

public class MiniGameOption : MonoBehaviour
{
    GameObject[] state = new GameObject[3];

    void Awake()
    {
        // Only the first three children are taken; with fewer children the later entries stay
        // null.
        int num = transform.childCount;
        for (int i = 0; i < num && i < 3; i++)
        {
            state[i] = transform.GetChild(i).gameObject;
        }

        // For example, a screenHeight of 1280 gives 0.5 and halves every start size, while 640
        // leaves them unchanged.
        float scale = 640.0f / UIRoot.screenHeight;

        ParticleSystem[] particles = gameObject.GetComponentsInChildren<ParticleSystem>(true);
        if (particles != null)
        {
            foreach (ParticleSystem p in particles)
            {
                p.startSize *= scale;
            }
        }
    }

    /// <summary>
    /// Shows only the child whose index equals s; any other value hides all of them.
    /// </summary>
    private void SetState(int s)
    {
        for (int i = 0; i < state.Length; i++)
        {
            state[i].SetActive((i == s));
        }
    }

    private void ActiveParticle(bool bActiveParticle)
    {
        ParticleSystem[] ps = gameObject.GetComponentsInChildren<ParticleSystem>(true);
        if (ps != null)
        {
            foreach (ParticleSystem particle in ps)
            {
                particle.enableEmission = bActiveParticle;
            }
        }
    }
}

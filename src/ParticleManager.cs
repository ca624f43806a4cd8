/*
 * Spawns or activates card particle effects at given positions, and switches fixed sets of area,
 * row and row-trigger particle objects on and off. The dust effect reuses an inactive pooled
 * object before instantiating a new one. The slash, kill-dust and ress effects instantiate a fresh
 * copy on each call. The dust, slash and ress casts also trigger sounds through
 * MoWSoundManager.instance. The show methods only activate objects, so the matching clear methods
 * are what turn them off again.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
    public static ParticleManager instance;

    [Header("Ress Card Particle")]
    public GameObject ressCardParticle;

    [Header("Slash Card Particle")]
    public GameObject killSlashCardParticle;

    [Header("Kill Dust Card Particle")]
    public GameObject killDustCardParticle;

    [Header("Dust Card Particle")]
    public List<GameObject> dustsCardParticles;
    public GameObject dustCardParticle;

    [Space]
    [Header("Basic Area Particles")]
    public GameObject[] basicAreaParticles;

    [Header("Basic Row Particles")]
    public GameObject[] basicRowParticles;

    [Header("Basic RowTrigger Particles")]
    public rowTriggerParticles[] basicRowTriggerParticles;

    GameObject areaLineParticle1;
    GameObject areaLineParticle2;

    void Awake()
    {
        instance = this;
        // GameObject.Find runs only once, here. It matches by name, skips inactive objects and
        // leaves the field null when nothing matches.
        areaLineParticle1 = GameObject.Find("ParticleLineArea");
        areaLineParticle2 = GameObject.Find("ParticleLineArea2");
    }

    public void CastDustParticle(Vector3 position)
    {
        MoWSoundManager.instance.PlayCardSitSound();
        bool createCopy = true;

        // Reuses the first pooled object that is not active in the hierarchy, and only objects
        // already in dustsCardParticles are considered. Play(true) also starts any child particle
        // systems.
        foreach (GameObject go in dustsCardParticles)
        {
            if (!go.activeInHierarchy)
            {
                go.transform.position = position;
                createCopy = false;
                go.SetActive(true);
                go.GetComponent<ParticleSystem>().Play(true);

                break;
            }
        }

        // Every pooled object is in use, so a new copy is created as a child of this manager.
        if (createCopy)
        {
            GameObject newParticle = Instantiate(dustCardParticle, position, Quaternion.identity, transform);
        }
    }

    public void CastSlashParticle(Vector3 position)
    {
        Instantiate(killSlashCardParticle, position, Quaternion.identity, transform);
        MoWSoundManager.instance.PlayCardSlashSound();
    }

    public void CastKillDustParticle(Vector3 position)
    {
        Instantiate(killDustCardParticle, position, Quaternion.Euler(-57.215f, 90, -90));
    }

    public void CastRessParticle(Vector3 position)
    {
        Instantiate(ressCardParticle, position, Quaternion.Euler(-90, 0, 0));
        MoWSoundManager.instance.PlayCardRezSound();
    }

    public void showAreaParticles(int minPos, int maxPos, CardParticleState color)
    {
        // Both bounds are clamped to 0..7 and the range excludes maxPos. For example, minPos 2 and
        // maxPos 5 activate entries 2, 3 and 4. minPos 5 and maxPos 10 become 5..7 and activate
        // entries 5 and 6. If maxPos is not above minPos, nothing is activated.
        maxPos = Mathf.Clamp(maxPos, 0, 7);
        minPos = Mathf.Clamp(minPos, 0, 7);

        int tam = maxPos - minPos;

        for (int i = 0; i < tam; i++)
        {
            basicAreaParticles[minPos+i].SetActive(true);
        }
    }

    public void showAreaParticles(int pos, CardParticleState color)
    {
        // Nothing is clamped here, so pos must be a valid index into basicAreaParticles.
        basicAreaParticles[pos].SetActive(true);
    }

    public void showRowParticles(int pos)
    {
        basicRowParticles[pos].SetActive(true);
    }

    public void showRowTriggerParticles(int _pos)
    {
        // Maps rows 1, 2, 4 and 5 to trigger entries 0 to 3, and any other value falls back to
        // entry 0. clearRowTriggerParticles must keep the same mapping.
        int pos = 0;

        if (_pos == 1)
            pos = 0;
        else if (_pos == 2)
            pos = 1;
        else if (_pos == 4)
            pos = 2;
        else if (_pos == 5)
            pos = 3;

        basicRowTriggerParticles[pos].gameObject.SetActive(true);
        basicRowTriggerParticles[pos].StartParticles();
    }

    public void clearRowTriggerParticles(int _pos)
    {
        int pos = 0;

        if (_pos == 1)
            pos = 0;
        else if (_pos == 2)
            pos = 1;
        else if (_pos == 4)
            pos = 2;
        else if (_pos == 5)
            pos = 3;

        // This only stops the particles; the GameObject activated by showRowTriggerParticles stays
        // active.
        basicRowTriggerParticles[pos].StopParticles();
    }

    public void clearRowParticles()
    {
        // The count is fixed at 4, so basicRowParticles needs at least four entries.
        for (int i = 0; i < 4; i++)
        {
            basicRowParticles[i].SetActive(false);
        }
    }

    public void clearAreaParticles()
    {
        for (int i = 0; i < basicAreaParticles.Length; i++)
        {
            basicAreaParticles[i].SetActive(false);
        }
    }
}

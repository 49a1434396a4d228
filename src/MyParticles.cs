/*
 * Spawns pooled UI particles from child points. Start builds one inactive particle per Transform
 * returned by GetComponentsInChildren, which includes this object's own transform. StartParticles
 * applies one sprite to the whole pool, then a coroutine activates particles in small random
 * batches until the requested count is reached or the pool runs out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions.Comparers;
using Random = UnityEngine.Random;

public class MyParticles : MonoBehaviour {

    public enum particleEnum
    {
        coin,
        world,
        ship
    }

    [Serializable]
    class ParticleType
    {
        public particleEnum particleEnum;
        public Sprite particleSprite;

    }

    [SerializeField]
    private GameObject particle;

    [SerializeField ] private List<ParticleType> particleTypeList;

    private List<CanvasParticles2> particles;
    private Transform[] particlesPoints;

    // Use this for initialization
    void Start ()
    {
	    particlesPoints = GetComponentsInChildren<Transform>();
        particles = new List<CanvasParticles2>();


        for (int i = 0; i < particlesPoints.Length; i++)
        {
           particles.Add(Instantiate(particle, Vector2.zero, Quaternion.identity).GetComponent<CanvasParticles2>());
            particles[i].GetComponent<RectTransform>().anchoredPosition = particlesPoints[i].GetComponent<RectTransform>().position;
            particles[i].transform.SetParent(transform);
            particles[i].SetStartPosition(particlesPoints[i].GetComponent<RectTransform>().position);
            particles[i].gameObject.SetActive(false);
        }
    }

    public void StartParticles(particleEnum particleEnum, int number)
    {
        // Takes the first entry whose enum matches and puts its sprite on every pooled particle,
        // active or not.
        Sprite s = particleTypeList.Find(x => x.particleEnum == particleEnum).particleSprite;

	    foreach (var myParticle in particles)
	    {
	        myParticle.GetComponent<UnityEngine.UI.Image>().sprite = s;
	    }
        StartCoroutine(Spawning(number));
    }

    IEnumerator Spawning(int number)
    {
        bool keepSpawning = true;

        int counter = 0;
        while (number > 0 && keepSpawning)
        {
            // The integer overload excludes the upper bound, so each batch tries 4 or 5 particles.
            int coinsNumber = Random.Range(4, 6);
         
            for (int i = 0; i < coinsNumber; i++)
            {
                // counter and number advance only when the particle at counter is inactive.
                if (!particles[counter].gameObject.active)
                {
                    particles[counter].gameObject.SetActive(true);
                    counter++;
                    number--;
                }


                // Example: with 10 pool entries and number 30, spawning stops after 10 activations
                // because counter reaches the pool size.
                if (counter >= particles.Count)
                {
                    keepSpawning = false;
                    break;
                }
            }

            yield return null;
            // Waits one frame, then a random 0 to 0.1 seconds before the next batch.
            yield return new WaitForSeconds(Random.Range(0, 0.1f));
        }
    }
}

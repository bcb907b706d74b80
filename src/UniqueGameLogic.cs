/*
 * Starts three endless coroutines that wait 3 seconds and then run once per second. They keep the
 * created-object count near ten, reparent objects and rescale scene objects at random.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UniqueGameLogic : MonoBehaviour
{
    public void Start()
    {
        StartCoroutine(DestroyOrCreateRoutine(3, 1));
        StartCoroutine(ScaleRoutine(3, 1));
        StartCoroutine(MakeChildRoutine(3, 1));
    }

    public IEnumerator DestroyOrCreateRoutine(float delaySeconds, float runEverySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        while (true)
        {
            // With more than 9 objects one is removed, otherwise one is added, so the count
            // settles around 9 to 10.
            if (UniqueObjectManager.CreatedObjects.Count > 9)
            {
                UniqueObjectManager.DestroyObject(UniqueObjectManager.CreatedObjects[Random.Range(0, UniqueObjectManager.CreatedObjects.Count)]);
            }
            else
            {
                // The position is a random point within 10 units of the origin.
                UniqueObjectManager.InstantiatePrefab(UniqueObjectManager.Prefabs[Random.Range(0, UniqueObjectManager.Prefabs.Length)].name, Random.insideUnitSphere * 10, Random.rotation);
            }
            yield return new WaitForSeconds(runEverySeconds);
        }
    }

    public IEnumerator MakeChildRoutine(float delaySeconds, float runEverySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        while (true)
        {
            if (UniqueObjectManager.CreatedObjects.Count > 4)
            {
                // The integer Random.Range excludes its upper bound and starts at 1, so object 0
                // is never made its own parent.
                UniqueObjectManager.CreatedObjects[0].transform.parent = UniqueObjectManager.CreatedObjects[Random.Range(1, UniqueObjectManager.CreatedObjects.Count)].transform;
            }
            yield return new WaitForSeconds(runEverySeconds);
        }
    }

    public IEnumerator ScaleRoutine(float delaySeconds, float runEverySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        while (true)
        {
            // insideUnitSphere components lie between -1 and 1, so scales can be negative or near
            // zero.
            UniqueObjectManager.SceneObjects[Random.Range(0, UniqueObjectManager.SceneObjects.Length)].transform.localScale = Random.insideUnitSphere;
            yield return new WaitForSeconds(runEverySeconds);
        }
    }
}

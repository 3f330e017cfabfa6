/*
 * Spawns bursts of sparks around the cabin after a "sparksOnCabinEffect" event. The handler arms a
 * run of bursts. Update fires one burst each time the elapsed time passes the current delay, then
 * draws a shorter random delay from the time left in a 1.5 second budget.
 */
using System.Collections.Generic;
using UnityEngine;

public class SparksOnCabin: MonoBehaviour, IEventListener {
    public GameObject SparkPrefab;
    public List<Transform> Points = new List<Transform>();
    private int count;
    private float randomDelay = 0.5f;
    private float fromLastEffect;
    private float animationTime;
    private float MaxAnimation = 1.5f;

    private int cyclesMin = 10;
    private int cyclesMax = 15;
    private int sparksAtTimeMin = 4;
    private int sparksAtTimeMax = 6;

    private void Start() {
        AddEventHandlers();
    }

    private void OnDestroy() {
        RemoveEventHandlers();
    }

    #region IEventListener implementation

    public void AddEventHandlers() {
        EventDispatcher.Instance.AddEventHandler("sparksOnCabinEffect", OnSparksOnCabin);
    }

    public void RemoveEventHandlers() {
        EventDispatcher.Instance.RemoveEventHandler("sparksOnCabinEffect", OnSparksOnCabin);
    }

    #endregion

    public void OnSparksOnCabin(System.EventArgs args) {
        // Unity's integer Random.Range excludes the maximum, so a run has 10 to 14 bursts.
        // fromLastEffect is not reset here, so after an idle spell the first burst can fire on the
        // next frame.
        count = Random.Range(cyclesMin, cyclesMax);
        randomDelay = 1;
        animationTime = 0;
    }

    private void Update() {
        fromLastEffect += Time.deltaTime;
        if (fromLastEffect > randomDelay && count > 0) {
            fromLastEffect = 0;
            animationTime += randomDelay;
            count--;
            // Once the accumulated delays reach 1.5 s, the run ends after this burst.
            if ((MaxAnimation - animationTime) <= 0) {
                count = 0;
            }

            // Each burst spawns 4 or 5 sparks at a random x from -600 to 599, with y either 384 or
            // -384.
            for (var i = Random.Range(sparksAtTimeMin, sparksAtTimeMax); i > 0; i--) {
                var randomPosition = new Vector3(Random.Range(-600, 600), Random.Range(0, 2) == 0 ? -384 : 384, 0);

                var sparks = Instantiate(SparkPrefab, transform.position, Quaternion.identity) as GameObject;
                sparks.transform.parent = transform;
                sparks.transform.localPosition = randomPosition;
                sparks.transform.localScale = Vector3.one;
                sparks.transform.ChangeLayersRecursively("NGUI");
            }

            // Example: after the first 1 s delay with 11 bursts left, the next delay is drawn from
            // 0 to 0.5 / 11 × 0.5, about 0.023 s.
            randomDelay = Random.Range(0, (MaxAnimation - animationTime) / count * 0.5f);
        }
    }
}

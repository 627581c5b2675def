/*
 * Runs the split phase of the main blob. Start creates MaxMiniBlobs mini blobs of the prefab that
 * matches the main description's shape, set in a ring and flung outward, then suspends the main
 * blob. Each frame, every dragged mini blob is checked against the others: the larger of each pair
 * becomes the smaller one's target, and overlapping pairs merge. Once one blob is left it runs its
 * final growth, and 1.2 s later the main blob resumes at that blob's position while this object is
 * deactivated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MiniBlobController : MonoBehaviour {
    public GameObject BlobMiniBlobPrefab;
    public GameObject HardMiniBlobPrefab;
    public GameObject GasMiniBlobPrefab;
    BlobController bc;
    public int MaxMiniBlobs;
    List<MiniBlob> miniBlobs;
    Transform bct;
    bool isWaitingForFinalBlob = false;

    void Start() {
        bc = BlobController.Instance;
        bct = bc.transform;

        BlobDescription bd = bc.MainDescription;
        GameObject sourceMinBlob = null;
        switch (bd.ShapeType) {
            case BlobShapeType.BLOB:
                sourceMinBlob = BlobMiniBlobPrefab;
                break;
            case BlobShapeType.MESH:
                sourceMinBlob = HardMiniBlobPrefab;
                break;
            case BlobShapeType.GAS:
                sourceMinBlob = GasMiniBlobPrefab;
                break;
        }
        
        miniBlobs = new List<MiniBlob>();
        // For example, MaxMiniBlobs 5 gives 72° steps and size 2. Each blob starts 2 units out,
        // with the angle measured from +y, and moves outward at speed 10 in the same direction.
        float anglePerMinBlob = (Mathf.PI * 2) / MaxMiniBlobs;
        float startVelocity = 10;
        float maxMinBlobSize = 10f / MaxMiniBlobs;
        for (int i = 0; i < MaxMiniBlobs; i++) {
            MiniBlob miniBlob = ((GameObject)Instantiate(sourceMinBlob)).GetComponent<MiniBlob>();
            float angle = anglePerMinBlob * i;
            Vector3 startPosition = bct.position;
            startPosition += new Vector3(Mathf.Sin(angle) * maxMinBlobSize, Mathf.Cos(angle) * maxMinBlobSize, 0);
            miniBlob.Setup(bd, maxMinBlobSize, startPosition, new Vector2(Mathf.Sin(angle) * startVelocity, Mathf.Cos(angle) * startVelocity));
            miniBlobs.Add(miniBlob);
        }

        // Suspends the main blob at the end of the current frame, after the mini blobs have been
        // created.
        StartCoroutine(DisableBlob());


        AudioManager.PreLoad("elementEvolvesPop");
        AudioManager.PreLoad("elementSticks");
    }

    IEnumerator DisableBlob() {
        yield return new WaitForEndOfFrame();
        bc.Supend();
    }

    void Update() {

        List<MiniBlob> growList = null;
        foreach (MiniBlob miniBlob in miniBlobs) {
            Vector3 position = miniBlob.transform.position;
            // Only a dragged blob starts a check, so merges happen only when the player drags one
            // blob into another.
            if (!miniBlob.IsDraged) {
                continue;
            }

            foreach (MiniBlob otherMiniBlob in miniBlobs) {
                if (miniBlob == otherMiniBlob) {
                    continue;
                }
                var otherPosition = otherMiniBlob.transform.position;

                var distance = (position - otherPosition).magnitude;
                // On a size tie the dragged blob is the one that grows.
                MiniBlob growMiniBlob = miniBlob.Size >= otherMiniBlob.Size ? miniBlob : otherMiniBlob;
                MiniBlob dieMiniBlob = growMiniBlob == miniBlob ? otherMiniBlob : miniBlob;

                // This is set even when the blobs are far apart. MiniBlob.Update keeps the pull
                // only while the target is dragged and within 5 units, so a dragged smaller blob's
                // target is dropped.
                dieMiniBlob.TargetBlob = growMiniBlob;
                // Blobs merge when their centres are closer than 0.51 × the sum of their sizes;
                // two blobs of size 2 merge within 2.04.
                if (distance < (otherMiniBlob.Size + miniBlob.Size) * 0.51f) {
                    if (growList == null) {
                        growList = new List<MiniBlob>();
                    }
                    growMiniBlob.Grow(dieMiniBlob.Size);
                    // Removal waits until after the loops, because changing the list inside
                    // foreach would throw.
                    growList.Add(dieMiniBlob);
                    dieMiniBlob.Merge(growMiniBlob);
                    // A dragged blob that was absorbed merges into no other.
                    if (dieMiniBlob == miniBlob) break;
                }
            }
        }

        if (growList != null) {
            foreach (MiniBlob miniBlob in growList) {
                miniBlobs.Remove(miniBlob);
            }
        }


        // The flag makes the final growth start only once.
        if (miniBlobs.Count == 1 && !isWaitingForFinalBlob) {
            miniBlobs[0].FinalGrow();
            isWaitingForFinalBlob = true;
            StartCoroutine(WaitForFinalBlob());
        }

    }

    void ResumeBlob() {
        StopAllCoroutines();
        // The position is read before the last blob is destroyed, and deactivating this object
        // stops its Update.
        Vector3 position = miniBlobs[0].transform.position;
        Destroy(miniBlobs[0].gameObject);
        gameObject.SetActive(false);
        bc.Resume(position, false);
    }

    IEnumerator WaitForFinalBlob() {

        yield return new WaitForSeconds(1.2f);

        // Clears the exploded status before resuming, 1.2 s after the final growth began.
        bc.StatusData.Exploded = false;
        ResumeBlob();
        AudioManager.Play("elementEvolvesPop", false);

    }

}

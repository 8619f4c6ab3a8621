/*
 * Randomly keeps about a third of these objects at start and destroys the rest; a kept object
 * loads the prefab matching its own name from Resources and attaches it at its local origin. Every
 * frame the "Aim" child is hidden once the player comes within 15 units. InitShow, called from
 * outside, adds 2000 score, spawns an AwardValue marker that rises for two seconds and is then
 * destroyed, after which InitShow can award again.
 */
using UnityEngine;

public class WarehouseTargets : MonoBehaviour
{

    private string CurrentName;
    private Object obj;
    private GameObject go;

    string name1 = "pelrimex_cangku_bz_floor_a";
    string name2 = "pelrimex_cangku_bz_floor_b";
    string name3 = "pelrimex_cangku_bz_top";

    GameObject AwardValueObj;
    float distancePlayAndTarget;
    bool isFly = false;
    /// <summary>
    /// Gates InitShow; FlyAward sets it back to true only when the marker is destroyed, so calls
    /// made during a flight add no score.
    /// </summary>
    bool first = true;
    /// <summary>
    /// InitShow sets this to 2 before each flight, so the initial 1 is not used by FlyAward.
    /// </summary>
    float flyTime = 1f;

	void Start ()
    {
        Initial();
    }

    public void InitShow()
    {
        if (first)
        {
            GamePlayer.SharedInstance.Score += 2000;
            GameObject go = GetChildByName("TargetAwardPoint", this.gameObject);
            Object obj = Resources.Load("UI/AwardValue");
            // The marker is parented to TargetAwardPoint and zeroed so it starts exactly on that
            // point.
            AwardValueObj = (GameObject)Instantiate(obj as GameObject, go.transform.position, go.transform.rotation);
            AwardValueObj.transform.parent = go.transform;
            AwardValueObj.transform.localPosition = Vector3.zero;
            isFly = true;

            flyTime = 2f;
            GameObject Aim = GetChildByName("Aim", this.gameObject);
            if (Aim != null)
            {
                Aim.SetActive(false);
            }
        }
        first = false;
    }

    void Update()
    {
        CancelTargetEffect();
        FlyAward();
    }

    void CancelTargetEffect()
    {
        distancePlayAndTarget = Vector3.Distance(GamePlayer.SharedInstance.transform.position, transform.position);
        if (distancePlayAndTarget < 15)
        {
            GameObject Aim = GetChildByName("Aim", this.gameObject);
            if (Aim != null)
            {
                Aim.SetActive(false);
            }
        }
    }

    void FlyAward()
    {
        if (isFly && AwardValueObj != null)
        {
            Vector3 point = AwardValueObj.transform.position;
            // Rises 10 units per second, so about 20 units over the 2-second flight.
            point.y += 10 * Time.deltaTime;
            AwardValueObj.transform.position = point;
            flyTime -= Time.deltaTime;
            if (flyTime <= 0)
            {
                first = true;
                isFly = false;
                Destroy(AwardValueObj);
            }
        }
    }


    /// <summary>
    /// Depth-first search: tries a direct child first, then recurses into each child in index order
    /// and returns the first match, or null if there is none.
    /// </summary>
    GameObject GetChildByName(string name, GameObject go)
    {
        GameObject returnObj = null;
        Transform childTransform = go.transform.FindChild(name);
        if (childTransform != null)
        {
            return childTransform.gameObject;
        }
        else
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                childTransform = go.transform.GetChild(i);
                returnObj = GetChildByName(name, childTransform.gameObject);
                if (returnObj != null)
                    return returnObj;
            }
        }
        return null;
    }


    void Initial()
    {
        // The integer Range excludes 100, so rolls 66 to 99 keep the object, 34 of 100 outcomes.
        if (Random.Range(0, 100) > 65)
        {
            CurrentName = this.gameObject.name;

            // Checked in this order, so the first key the name contains wins.
            if (CurrentName.Contains(name1))
            {
                obj = GetPrefabByName(name1);
            }
            else if (CurrentName.Contains(name2))
            {
                obj = GetPrefabByName(name2);
            }
            else if (CurrentName.Contains(name3))
            {
                obj = GetPrefabByName(name3);
            }

            if (obj != null)
            {
                go = Instantiate(obj) as GameObject;
                // GetPrefabByName overwrote CurrentName, so the copy is named after the matched
                // key plus "_prefab", not the host's name.
                go.name = CurrentName;

                Transform tran = go.transform;
                tran.parent = this.gameObject.transform;
                tran.localPosition = Vector3.zero;
                tran.localRotation = Quaternion.identity;
                tran.localScale = Vector3.one;

                go.SetActive(true);
            }
        }
        else
        {
            Destroy(this.gameObject);
        }

    }


    Object GetPrefabByName(string name)
    {
        CurrentName = name + "_prefab";
        return Resources.Load("Prefabs/Temple/environments/machu/" + name + "_prefab");
    }

}

/*
 * Spawns boss items from serialized prefabs and recycles them through per-id queues instead of
 * destroying them. CreatItem first reuses a pooled item of that id, and otherwise instantiates the
 * prefab under the factory; each created item with a BossItemBase is tracked in mItemList.
 * DeleteItem and ClearAllItems move tracked items into the pool, hiding them and calling
 * OnRecycle. Awake must run before any of these, because it builds both collections.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pooled spawner for boss items; each id maps to mItemPrefabList[id - 1], so pelrimex start at 1.
/// </summary>
public class BossFactory : MonoBehaviour {

    //缓存List
    List<BossItemBase> mItemList;

    // 设定可生产的Prefab类型列表
    [SerializeField]
    GameObject[] mItemPrefabList;

    // 用队列做对象池
    Dictionary<int, Queue<BossItemBase>> mPool;

    void Awake()
    {
        // 初始化
        mItemList = new List<BossItemBase>();
        mPool = new Dictionary<int, Queue<BossItemBase>>();
    }

	/// <summary>
	/// A reused item gets a fresh position, identity rotation and SetData before it is tracked, and
	/// it keeps its old parent.
	/// </summary>
	public virtual BossItemBase CreatItem(Vector3 position, int funcValue, int id)
    {
        // 检查对象池里有木有想要创建的Prefab若有，
        if (mPool.ContainsKey(id) && mPool[id].Count > 0)
        {
            // 取出Prefab并设定相应参数
            BossItemBase item = mPool[id].Dequeue();
            NGUITools.SetActive(item.gameObject, true);
            
            item.transform.position = position;
            item.transform.rotation = Quaternion.identity;
            item.SetData(funcValue, this, id);
            
            // 加入缓存
            mItemList.Add(item);
            return item;
        }

        // 池里没有储备对象则创建新对象
        GameObject go = Instantiate(mItemPrefabList[id - 1], position, Quaternion.identity) as GameObject;

        // 基于性能考虑，设定父物体为Factory对象
        go.transform.parent = transform;

        // 若创建的Prefab自己没有设定脚本，只能在工厂的Editor里设定
        BossItemBase item_NotExist = go.GetComponent<BossItemBase>();
        // Without a BossItemBase on the prefab, the new object stays in the scene untracked and
        // null is returned.
        if (item_NotExist != null)
        {
            mItemList.Add(item_NotExist);
            item_NotExist.SetData(funcValue, this, id);
        }
        else
        {
            Debug.LogError("The item created by boss factory should own the item script..");
        }

        return item_NotExist;
    }

    // 隐藏对象并放回对象池
	private void AddItemToPool(BossItemBase item)
    {
        // 隐藏Prefab
        NGUITools.SetActive(item.gameObject, false);

        // 初始化新的分类队列
        if (!mPool.ContainsKey(item.id))
        {
            mPool.Add(item.id, new Queue<BossItemBase>());
        }

        // 放入队列
        mPool[item.id].Enqueue(item);
        // OnRecycle runs after enqueueing. It clears the item's factory link, but id stays, so the
        // queue key still matches on the next CreatItem.
        item.OnRecycle();
    }

    // 从缓存里移除
    public void DeleteItem(BossItemBase item)
    {
        // Untracked items, such as ones already pooled, are ignored, so a second delete of the
        // same item does nothing.
        if (mItemList.Contains(item))
        {
            mItemList.Remove(item);
            AddItemToPool(item);
        }
    }

    public void ClearAllItems()
    {
        while (mItemList.Count > 0)
        {
            BossItemBase item = mItemList[0];
            AddItemToPool(item);
            mItemList.RemoveAt(0);
        }
    }
        
}

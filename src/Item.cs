/*
 * Base class for pickups and obstacles collected on the track. ItemGet plays a pickup effect
 * during play, and subclasses add their own handling after it. Move slides the item forward, Fall
 * bounces it to rest with its Rigidbody, and CheckItemOut hands it to ExtraItemManager once the
 * player has passed it. HideObj stops all three, parks the item at posStart and disables its
 * collider. isMoving stays set until ResetData clears it, so ResetData must run before StartMove
 * can restart a reused item.
 */
using UnityEngine;
using System.Collections;


/*
 *时间  2013-12-19
 *描述  掉落物品类
 */

public class Item : Obj
{
	public enum TypeItem
	{
		Null = 0,
		Coin,
		Obstacle,
		Diamond,
		ItemRandom,
		ItemSprint,
		ItemMagnet,
		ItemMultiply,
		ItemDefense,
		ItemMissile,
		Missile,		//木桩单机发射的导弹
		YouXiang,	// 燃油罐
		BossMissileItem,	//boss发射的导弹(拾取飞行)
		MissileToBoss,		//玩家对付Boss的导弹
		MissileToPlayer,	//Boss对玩家的攻击（拾取飞行）
	}

	public int itemID;
	public ItemRotate itemRotate;
    public GameObject effectHit;
    public GameObject baojiEff;
    public int appear_rate;
	public int lengthZ;
	public bool isExtra;
	
	public Rigidbody m_rigid;
	public bool canMove = false;
	private bool isMoving = false;
	
	/// <summary>
	/// Parking point far from the play area; HideObj moves hidden items here instead of
	/// deactivating them.
	/// </summary>
	public static Vector3 posStart = new Vector3(-1000f, -1000f, -1000f);

	/// <summary>
	/// 被玩家吃掉时候调用
	/// </summary>
	public virtual void ItemGet()
    {
        // This guard only ends the base part: overrides that call base.ItemGet still run their own
        // handling when the game is not in play.
        if (GameAttribute.gameAttribute.gameState != GameState.GAMESTATE_GAME_PLAY)
        {
            return;
        }
        PlayItemGetEffect();
    }

    private void PlayItemGetEffect() 
    {
        if (null != effectHit)
        {
            // Coin and prop box effects follow the player, raised 0.5; gem effects follow the
            // player 0.5 lower; any other effect starts at the player's position but is parented
            // to this item, and setting the parent keeps that world position.
            if (CompareTag(GameDefine.ItemTagCoin) || CompareTag(GameDefine.ItemTagPrpBox))
            {
                GameObject tmpObj =
                    (GameObject) Instantiate(effectHit, Controller.instace.transform.position, Quaternion.identity);
                tmpObj.transform.parent = Controller.instace.transform;
                tmpObj.transform.localPosition = new Vector3(tmpObj.transform.localPosition.x, tmpObj.transform.localPosition.y + 0.5f, tmpObj.transform.localPosition.z);

            }
            else if (CompareTag(GameDefine.ItemTagGem))
            {
                GameObject tmpObj =
                    (GameObject) Instantiate(effectHit, Controller.instace.transform.position, Quaternion.identity);
                tmpObj.transform.parent = Controller.instace.transform;
                tmpObj.transform.localPosition = new Vector3(tmpObj.transform.localPosition.x, tmpObj.transform.localPosition.y -0.5f, tmpObj.transform.localPosition.z);
            }
            else
            {
                GameObject tmpObj =
                    (GameObject)Instantiate(effectHit, Controller.instace.transform.position, Quaternion.identity);
                tmpObj.transform.parent = transform;
                tmpObj.transform.localPosition = new Vector3(tmpObj.transform.localPosition.x, tmpObj.transform.localPosition.y, tmpObj.transform.localPosition.z);
            }
        }
    }

    public virtual void HideObj()
    {
        StopAllCoroutines();
        transform.position = posStart;
        GetComponent<Collider>().enabled = false;
    }

    public virtual void ResetData()
    {
        isMoving = false;
    }

	
	public virtual void StartMove()
	{
		if(!canMove) return;
		
		if(isMoving) return;
		
		isMoving = true;
		
		StartCoroutine(Move());
	}

	IEnumerator Move()
	{
		// Pauses outside play but never ends by itself; only StopAllCoroutines stops it. At 5
		// units per second and 60 frames per second it advances about 0.083 units per frame along
		// the parent's Z axis.
		float speed = 5;
		
		while(true)
		{
			if(GameState.GAMESTATE_GAME_PLAY == GameAttribute.gameAttribute.gameState)
			{
				transform.localPosition += Vector3.forward * speed * Time.deltaTime;
			}
			
			yield return 0;
		}
	}
	
	public virtual void ResetProperty()
	{
		isExtra = false;
	}
	
	
	public void StartFall()
	{
		StartCoroutine("Fall");
	}
	
	protected virtual IEnumerator Fall()
	{
		//初始物理属性
		float yForce = 70f;
		// Each landing (height at or below 0.25, moving down) clears the vertical velocity and
		// pushes up with yForce; the first upward frame then counts the bounce and lowers yForce
		// by 10, so the pushes are 70, 60 and 50 before the loop ends.
		int hitGroundCount = 0;
		bool hitBack = false;
		m_rigid.isKinematic = false;
		m_rigid.useGravity = true;
		//弹起3次
		while(hitGroundCount < 3)
		{
			if(GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY)
			{
				m_rigid.isKinematic = false;
				
				if(transform.position.y <= 0.25f)
				{
					//第一次落地时候
					if(m_rigid.velocity.y <= 0f)
					{
						m_rigid.velocity -= m_rigid.velocity.y * Vector3.up;
						m_rigid.AddForce(Vector3.up * yForce);
						hitBack = false;
					}
					else if(!hitBack)
					{
						yForce -= 10;
						hitGroundCount++;
						hitBack = true;
					}
				}
				else if(m_rigid.velocity.y > 0f && !hitBack)
				{
					yForce -= 10;
					hitGroundCount++;
					hitBack = true;	
				}
			}
			else
			{
				// Making the body kinematic freezes the bounce while the game is not in play.
				m_rigid.isKinematic = true;	
			}
			
			yield return 0;
		}
		
		// After the third bounce it waits to fall to 0.1 or lower, then freezes physics and snaps
		// its height to exactly 0.
		while(true)
		{
			if(transform.position.y <= 0.1f)
			{
				if(m_rigid.velocity.y <= 0f)
				{
					m_rigid.isKinematic = true;
					m_rigid.useGravity = false;
					transform.position -= Vector3.up * transform.position.y;
					break;
				}
			}
			
			yield return 0;
		}
	}
	
	
	public void StartCheckOut()
	{
		StartCoroutine("CheckItemOut");
	}

	protected virtual IEnumerator CheckItemOut()
	{
		while(true)
		{
			if(GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY)
			{
				// Removes the item once it is more than 10 units behind the player, e.g. player at
				// z 100 and item at z 89.9.
				if(transform.position.z < Controller.instace.transform.position.z - 10f)
				{
					ExtraItemManager.instance.RemoveItem(gameObject);
					break;
				}
			}
			
			yield return 0;
		}
	}
	
	
	protected void PlayBombEffect()
	{
        if (null != effectHit)
        {
            // Spawned at the item's position under the item's parent, so the explosion stays put
            // when the item is hidden.
            GameObject obj =
                (GameObject) Instantiate(effectHit, transform.position, Quaternion.identity);

            //默认用ExtraItemManager。但是Boss火箭存储不一样
            obj.transform.parent = transform.parent;
            SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_CAR_EXPLOSION, 1f);
        }
    }
}

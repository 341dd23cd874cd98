/*
 * On hitting any collider whose tag starts with Ground, the duck plays sounds and an effect,
 * reports a REMOVE item to the controller, then destroys itself.
 */
using UnityEngine;

public class Duck : MonoBehaviour {
	
	GameData GD;
	GameController GC;
	
	// Use this for initialization
	void Awake () {
		GD = GameData.GetInstance;
		GC = FindObjectOfType<GameController>();
	}
	void Start(){
		
		
	}
	// Update is called once per frame
	void Update () {
		
	}
	void OnCollisionEnter(Collision c)
	{
		
		string otherTag = c.gameObject.tag;
		if(otherTag.StartsWith("Ground")){
			
			//SE
			GD.audio.PlaySE("snd_Bell",transform.position,1);
			// The spark plays at the first contact point, while the bell plays at the duck's own
			// position.
			GD.audio.PlaySE("snd_Spark3",c.contacts[0].point,1);
			
			
			//エフェクト
			GD.factory.PlayGameEffect(5,transform.position);
			
			GC.GetItem(GameSystem.ItemType.REMOVE);
			
			Destroy(this.gameObject);
		}
		
	}

}

/*
 * Animates a row of chevrons in a UI text by stepping through five fixed frames, one every 0.09
 * seconds. The chevrons point left during P2's turn and right during P1's. For any other turn
 * value the text is left unchanged. Play sets the direction and restarts from the first frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Quadavik.Game;

public class FlowText : MonoBehaviour
{
	private const float WAITTIME = 0.090f;

	public Text texSwitchHeadset;

	private PlayerTurn currentPlayer;
	private int textCount = 0 ;
	private float waitTime = 0;

	private string[] leftFlow
		= { "   <<   <<   <<", "  <<   <<   << ", " <<   <<   <<  ", "<<   <<   <<   ", "<   <<   <<   <" };

	private string[] rightFlow
		= { ">>   >>   >>   ", " >>   >>   >>  ", "  >>   >>   >> ", "   >>   >>   >>", ">   >>   >>   >" };

	public void Play( PlayerTurn currentPlayer )
	{
		this.currentPlayer = currentPlayer;
		textCount = 0;
		// A zero wait makes the first frame appear on the very next Update rather than after a
		// full interval.
		waitTime = 0;
	}

	void Update()
	{
		if ( (waitTime -= Time.deltaTime) <= 0 )
		{
			switch ( currentPlayer )
			{
				case PlayerTurn.P2:
					texSwitchHeadset.text = leftFlow[textCount];
					break;
				case PlayerTurn.P1:
					texSwitchHeadset.text = rightFlow[textCount];
					break;
			}

			// The post-increment compares the old index, so frames run 0,1,2,3,4,0. The length of
			// rightFlow bounds both arrays, so leftFlow must be at least as long.
			if ( textCount++ >= rightFlow.Length - 1 )
				textCount = 0;

			waitTime = WAITTIME;
		}
	}
}

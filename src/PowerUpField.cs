/*
 * Shows a three-row log of enemy power-ups. Each event is queued, and when no slide is running one
 * entry is taken per frame. The row slots are rotated down, the row that lands on top gets the new
 * entry, and the row that lands on the bottom fades. Rows then slide to their slots. The whole
 * panel stays visible for five seconds after the last entry and fades out over the next second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PowerUpField : MonoBehaviour, IEventListener
{
	private UIPanelNG Panel;
	public float Alpha = 1;
	public List<Transform> Items = new List<Transform>();
	public List<int> Indexes = new List<int>();
	public float TopOffset = 30;
	public float CellSize = 55;

	/// <summary>
	/// Pending log entries. Being a stack, the newest waiting entry is shown first.
	/// </summary>
	Stack<EnemyPowerUpActivatedEventArgs> _queue = new Stack<EnemyPowerUpActivatedEventArgs>();
	bool _animating;
	float _lastPowerupTime;
	float _fadeAfter = 5f;
	float _fadeSeconds = 1f;

	void Start()
	{
		for( int i = 0; i < Items.Count; ++i )
			Indexes.Add( i );
		
		Panel = GetComponent<UIPanelNG>();
		Panel.alpha = Alpha;
		AddEventHandlers();
	}

	void OnDestroy()
	{
		RemoveEventHandlers();
	}

	void Update()
	{
		float _time = Time.time;
		float _delta = _time - _lastPowerupTime;

		// Full alpha for 5 s after the last shown power-up, then a linear fade over 1 s; at 5.5 s
		// alpha is 0.5.
		if (_delta < _fadeAfter)
		{
			Alpha = 1;
		}
		else if (_delta < _fadeAfter + _fadeSeconds)
		{
			Alpha = 1 - (_delta - _fadeAfter) / _fadeSeconds;
		}
		else
		{
			Alpha = 0;
		}

		Panel.alpha = Alpha;

		if( _animating )
		{
			for( int i = 0; i < Indexes.Count; i++ )
			{

				// Each row closes ten times its remaining distance per second and snaps to its
				// slot once within 0.5 units.
				float _time2 = (TopOffset - Indexes[i] * CellSize - Items[i].localPosition.y) * Time.deltaTime * 10; 
				Items[ i ].localPosition = new Vector3( 0, Items[ i ].localPosition.y + _time2, 0 );

				if( Mathf.Abs(TopOffset - Indexes[ i ] * CellSize - Items[ i ].localPosition.y) < .5f  )
				{
					Items[ i ].localPosition = new Vector3( 0, TopOffset - Indexes[ i ] * CellSize, 0 );
					_animating = false;
				}
				else
					_animating = true;
			}
		}
		else
		{
            // New entries start only when no slide is running, at most one per frame.
            if(_queue.Count > 0)
               AnimateAdding(_queue.Pop());
		}
	}

	#region Event Handling

	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler( "enemyPowerUpLog", OnEnemyPowerUpLog );
	}

	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler( "enemyPowerUpLog", OnEnemyPowerUpLog );
	}

	public void OnEnemyPowerUpLog(EventArgs args)
	{
		var enemyPowerUpArgs = args as EnemyPowerUpActivatedEventArgs;
		AddItem( enemyPowerUpArgs );
	}

	#endregion

	public void AddItem( EnemyPowerUpActivatedEventArgs message )
	{
		_queue.Push( message );
	}

	public void AnimateAdding( EnemyPowerUpActivatedEventArgs message )
	{
		_animating = true;
		_lastPowerupTime = Time.time;
		PushItems(  );

		int _newIndex = 0;
		int _downIndex = 1;
		int _delIndex = 2;


		// Expects at least three Items. It finds which row now holds slot 0 (gets the new entry),
		// slot 1 and slot 2 (fades out).
		for( int i = 0; i < 3; ++i )
		{
			if( Indexes[ i ] == 0 )
				_newIndex = i;

			if( Indexes[ i ] == 1 )
				_downIndex = i;

			if( Indexes[ i ] == 2 )
				_delIndex = i;
		}


		Transform _newItem = Items[ _newIndex ];
		var _powerUpItem = _newItem.gameObject.GetComponent<PowerUpFieldItem>();
        _powerUpItem.Set(message.Icon, message.Description, message.Blocked );

		Items[ _delIndex ].GetComponent<PowerUpFieldItem>().StartFade();
	}

	public void PushItems()
	{
		for( int i = 0; i < Indexes.Count; i++ )
		{
			// Moves every row one slot down and wraps the last to 0: with three rows 0 becomes 1,
			// 1 becomes 2, 2 becomes 0. Each row is then placed one cell above its new slot so it
			// slides down. With TopOffset 30 and CellSize 55, slot 0 starts at 85 and settles at
			// 30.
			Indexes[ i ] = ( Indexes[ i ] + Indexes.Count + 1  ) % Indexes.Count;
			Items[ i ].localPosition = new Vector3( 0, TopOffset - ( Indexes[ i ]-1 )*CellSize, 0 );
		}
	}
}

/*
 * Runs local multiplayer player select across four controller slots, one PlayerSlotComponent per
 * scene object PlayerSlot1 to PlayerSlot4. Slots report join, leave, select and deselect through
 * events. These are counted into joined and active totals that decide canStartGame, and each
 * change is announced through playersChanged. Input goes to the slots in order until one uses it.
 * Continuing collects the controller and wizard ids of every selected slot. Controller-manager
 * updates reset the slots, and device attach or detach refreshes their users. Cleanup detaches
 * from the slots, the controller manager and InControl's static device events.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using InControl;

public class PlayerSelectComponent : ICleanup
{

  public event Action<Dictionary<int, string>, Dictionary<int, int>> continueGame;
  public event Action playersChanged;
  public event Action back;

  private string[] _controllersToWatch;

  private int _numActivePlayers;
  private int _numJoinedPlayers;

  private List<PlayerSlotComponent> _playerSlots;

  public PlayerSelectComponent()
  {
    _controllersToWatch = new string[] { "CONTROLLER_1", "CONTROLLER_2", "CONTROLLER_3", "CONTROLLER_4" };
  }

  public void Init(Dictionary<int, int> selectedWizardIds)
  {
    _playerSlots = new List<PlayerSlotComponent>();

    for (int i = 0; i < _controllersToWatch.Length; i++)
    {
      // Slot i uses the scene object numbered i + 1, so index 0 is PlayerSlot1.
      GameObject slotObject = GameObject.Find("PlayerSlot" + (i + 1));

      int wizardID = i;
      if (selectedWizardIds != null)
      {
        // Example: with selectedWizardIds {0: 5}, slot 0 starts on wizard 5 and slot 1 falls back
        // to wizard 1, its own index.
        wizardID = selectedWizardIds.ContainsKey(i) ? selectedWizardIds[i] : wizardID;
      }

      PlayerSlotComponent playerSlot = new PlayerSlotComponent(i);
      playerSlot.Init(slotObject, _controllersToWatch[i], wizardID);

      playerSlot.back += _HandleBack;
      playerSlot.continueGame += _HandleContinueGame;

      playerSlot.characterSelected += _HandlePlayerSelected;
      playerSlot.playerDeselected += _HandlePlayerDeselected;

      playerSlot.playerJoined += _HandlePlayerJoined;
      playerSlot.playerLeft += _HandlePlayerLeft;

      _playerSlots.Add(playerSlot);
    }

    ControllerManager.instance.devicesUpdated += _HandleControllersUpdated;
    InControl.InputManager.OnDeviceAttached += _HandleInputDeviceChange;
    InControl.InputManager.OnDeviceDetached += _HandleInputDeviceChange;

    // Called once with no device so every slot looks up its user before any device event occurs.
    _HandleInputDeviceChange( null );
  }

  public bool canStartGame
  {
    get
    {
      return _GetCanStartGame();
    }
  }

  public void Cleanup()
  {
    if (_playerSlots != null)
    {
      foreach( PlayerSlotComponent playerSlot in _playerSlots )
      {
        playerSlot.back -= _HandleBack;
        playerSlot.continueGame -= _HandleContinueGame;
        playerSlot.characterSelected -= _HandlePlayerSelected;
        playerSlot.playerDeselected -= _HandlePlayerDeselected;
        playerSlot.playerJoined -= _HandlePlayerJoined;
        playerSlot.playerLeft -= _HandlePlayerLeft;

        playerSlot.Cleanup();
      }
    }

    ControllerManager.instance.devicesUpdated -= _HandleControllersUpdated;
    InControl.InputManager.OnDeviceAttached -= _HandleInputDeviceChange;
    InControl.InputManager.OnDeviceDetached -= _HandleInputDeviceChange;
  }

  /// <summary>
  /// Marks slots ready only if every slot index in the previous setup still has the same controller
  /// id. Example: previous {0: "CONTROLLER_1", 1: "CONTROLLER_2"} with slot 1 now on "CONTROLLER_3"
  /// marks no slot ready. Each SetReady raises playerJoined, so the joined count rises.
  /// </summary>
  public void SetupSlotStates( Dictionary<int, string> previousControllerSetup )
  {
    bool controllersMatch = true;

    // Ensure the new player slots match the ones from the invites
    for( int i = 0; i < _playerSlots.Count; i++ )
    {
      PlayerSlotComponent slots = _playerSlots[i];
      if( previousControllerSetup.ContainsKey( i )
          && slots.controllerID != previousControllerSetup[ i ] )
      {
        controllersMatch = false;
      }
    }

    if( controllersMatch )
    {
      for( int i = 0; i < _playerSlots.Count; i++ )
      {
        if( previousControllerSetup.ContainsKey(i) )
        {
          PlayerSlotComponent slot = _playerSlots[i];
          slot.SetReady();
        }
      }
    }
  }

  /// <summary>
  /// The counters are zeroed here because ResetSlot raises no leave or deselect events.
  /// </summary>
  public void Reset()
  {
    _numActivePlayers = 0;
    _numJoinedPlayers = 0;

    foreach (PlayerSlotComponent ps in _playerSlots)
    {
      ps.ResetSlot();
      ps.UpdateUser();
    }
  }

  public void Disable()
  {
    foreach( PlayerSlotComponent ps in _playerSlots )
    {
      ps.enabled = false;
    }
  }

  public void Continue()
  {
    _HandleContinueGame( null );
  }

  /// <summary>
  /// Stops at the first slot that takes the action, so one action reaches at most one slot.
  /// </summary>
  public bool HandleInput( string actionId, float value )
  {
    foreach(PlayerSlotComponent ps in _playerSlots)
    {
      if( ps.HandleAction( actionId, value ) )
      {
        return true;
      }
    }
    return false;
  }

  private void _OnContinueGame(Dictionary<int, string> controllerIds, Dictionary<int, int> wizardIds)
  {
    if (continueGame != null)
    {
      continueGame(controllerIds, wizardIds);
    }
  }

  private void _OnPlayerChanged()
  {
    if (playersChanged != null)
    {
      playersChanged();
    }
  }

  private void _OnBack()
  {
    if (back != null)
    {
      back();
    }
  }

  /// <summary>
  /// The disconnect flag is not used. Every slot is reset and both counts go back to zero, since
  /// ResetSlot raises no events.
  /// </summary>
  private void _HandleControllersUpdated(bool devicesDisconnected)
  {
    _numActivePlayers = 0;
    _numJoinedPlayers = 0;

    foreach (PlayerSlotComponent ps in _playerSlots)
    {
      ps.ResetSlot();
    }
  }

  private void _HandleInputDeviceChange(InputDevice obj)
  {
    foreach( PlayerSlotComponent ps in _playerSlots)
    {
      ps.UpdateUser();
    }
  }

  /// <summary>
  /// Keys are slot indices, so gaps are possible: selected slots 0 and 2 give keys 0 and 2.
  /// Continue calls this with a null slot.
  /// </summary>
  private void _HandleContinueGame(PlayerSlotComponent obj)
  {
    Dictionary<int, string> controllerIds = new Dictionary<int, string>();
    Dictionary<int, int> wizardIds = new Dictionary<int, int>();
    for( int i = 0; i < _playerSlots.Count; i++ )
    {
      PlayerSlotComponent slot = _playerSlots[i];
      if( slot.selected )
      {
        controllerIds.Add( i, slot.controllerID );
        wizardIds.Add( i, slot.GetCharacterModel().wizardId );
      }
    }
    _OnContinueGame( controllerIds, wizardIds );
  }

  /// <summary>
  /// Back from any one slot resets every slot before the event is raised.
  /// </summary>
  private void _HandleBack(PlayerSlotComponent obj)
  {
    foreach( PlayerSlotComponent ps in _playerSlots )
    {
      ps.ResetSlot();
    }
    _OnBack();
  }

  private void _HandlePlayerSelected()
  {
    _numActivePlayers++;
    _OnPlayerChanged();
  }

  private void _HandlePlayerDeselected()
  {
    _numActivePlayers--;
    _OnPlayerChanged();
  }

  private void _HandlePlayerJoined()
  {
    _numJoinedPlayers++;
    _OnPlayerChanged();
  }

  private void _HandlePlayerLeft()
  {
    _numJoinedPlayers--;
    _OnPlayerChanged();
  }

  /// <summary>
  /// &amp;&amp; binds tighter than ||. Example: 3 active and 3 joined returns true, and 2 active
  /// with 3 joined returns false. With the debug noMinPlayers flag, 1 active player is enough.
  /// </summary>
  private bool _GetCanStartGame()
  {
    return (_numActivePlayers >= 2 && _numJoinedPlayers == _numActivePlayers) || Settings.debug.noMinPlayers && _numActivePlayers >= 1;
  }
}

/*
 * One local player's slot, moving through three stages: signed in, joined, then selected. CONTINUE
 * on this slot's controller joins a signed-in player; once the player has selected, it asks to
 * start and pokes the character. BACK steps back one stage, and with nothing left it resets the
 * slot and asks the parent to go back. Each stage change raises an event for the parent's
 * counters, and _UpdateView redraws labels, arrows and the scroll panel from the three flags.
 * UpdateUser looks the user up again, and the user's change and removal events keep the view and
 * flags current.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using TMPro;
using InControl;

public class PlayerSlotComponent : AbstractPlayerSlotComponent, ICleanup
{
  public event Action<PlayerSlotComponent> continueGame;
  public event Action<PlayerSlotComponent> back;

  public event Action playerDeselected;
  public event Action playerJoined;
  public event Action playerLeft;

  public bool enabled = true;

  /// <summary>
  /// Minimum number of seconds between two pokes.
  /// </summary>
  private const float _TIME_BETWEEN_POKES = 0.25f;

  private const int _HORIZONTAL_SPACING = 500;

  private GameObject _joinGraphic;
  private GameObject _signInLabel;
  private GameObject _playerNameLabelObject;

  private IUser _user;

  private float _lastPokeTime;

  private int _controller;

  private TextMeshProUGUI _joinLabel;

  /// <summary>
  /// Spacing is passed as 500. The controller index selects the input device and is compared with
  /// the keyboard slot.
  /// </summary>
  public PlayerSlotComponent( int controller ) : base( 500 )
  {
    _controller = controller;
    selected = false;
    signedIn = false;
    joined = false;
  }

  public bool selected
  {
    get; private set;
  }
  public bool joined
  {
    get; private set;
  }
  public bool signedIn
  {
    get; private set;
  }

  protected override void _Init( GameObject skin )
  {
    _joinGraphic = WBTools.FindChildByName( skin, "JoinLabel" );
    _signInLabel = WBTools.FindChildByName( skin, "SignInLabel" );
    // The join label is the first TextMeshProUGUI found under the join graphic.
    _joinLabel = WBTools.GetComponentsRecursively<TextMeshProUGUI>( _joinGraphic )[ 0 ];
    _playerNameLabelObject = WBTools.FindChildByName(skin, "NameLabel");
    _playerNameLabelObject.SetActive(false);
    UpdateUser();

    UserManager.instance.userRemoved += _HandleUserRemoved;
  }

  protected override void _Cleanup()
  {
    if (_user != null)
    {
      _user.change -= _HandleUserChanged;
    }

    if (UserManager.exists)
    {
      UserManager.instance.userRemoved -= _HandleUserRemoved;
    }
  }

  /// <summary>
  /// The old user is unsubscribed first so its changes stop updating this slot. Signed in requires
  /// both a user for this controller and a connected controller.
  /// </summary>
  public void UpdateUser()
  {
    if( _user != null )
    {
      _user.change -= _HandleUserChanged;
    }

    _user = UserManager.instance.GetUserByControllerId(controllerID);

    var isConnected = UserManager.instance.IsControllerConnected(controllerID);

    if(_user != null && isConnected )
    {
      _user.change += _HandleUserChanged;
      signedIn = true;
    }
    else
    {
      signedIn = false;
    }

    _UpdateView();
  }

  /// <summary>
  /// Jumps straight to signed in and joined and raises playerJoined. It then asks the scroll panel
  /// to select its current character for this controller.
  /// </summary>
  public void SetReady()
  {
    signedIn = true;
    joined = true;
    _OnPlayerJoined();
    _characterScrollPanel.SelectCurrent( controllerID );
    _UpdateView();
  }

  /// <summary>
  /// Raises no events; the parent must fix its own counters. Re-running the change handler
  /// refreshes the cached item and animators.
  /// </summary>
  public void ResetSlot()
  {
    selected = false;
    joined = false;
    signedIn = false;

    if( _availableCharacters != null && _selectedCharacterIndex != -1 )
    {
      _HandleCharacterChanged( _availableCharacters[_selectedCharacterIndex], _selectedCharacterIndex );
    }
  }

  public bool HandleAction( string actionId, float value )
  {
    if( !enabled )
    {
      return false;
    }

    // Action ids carry the controller id as a suffix, for example "CONTINUE" + "CONTROLLER_2".
    if( actionId == "CONTINUE" + controllerID && value > 0 )
    {
      // A CONTINUE while not signed in, or joined but not yet selected, matches neither branch and
      // returns false.
      if( signedIn && !joined )
      {
        joined = true;
        UpdateUser();
        _currentPlayerWaitingAnimator.Play(MOVE_OUT);
        AbstractBricksStateController.PlayMenuSelectSound();
        _OnPlayerJoined();
        return true;
      }
      else if( signedIn && joined && selected )
      {
        _OnContinueGame();

        // Re-checked because a continueGame listener may disable the slots, for example through
        // PlayerSelectComponent.Disable.
        if( enabled )
        {
          _PokeUser();
        }

        return true;
      }
    }
    else if( actionId == "BACK" + controllerID && value > 0 )
    {
      // Each BACK undoes one stage: selected, then joined, then the whole slot.
      if( selected )
      {
        selected = false;
        _UpdateView();
        _currentPlayerWaitingAnimator.Play(MOVE_OUT);
        _OnPlayerDeselected();
        return true;
      }
      else if( joined )
      {
        joined = false;
        _UpdateView();
        _OnPlayerLeft();
        return true;
      }
      else
      {
        ResetSlot();
        _OnBack();
        return true;
      }
    }
    return false;
  }

  private void _PokeUser()
  {
    // Example: after a poke at 10.0 seconds, the next poke is allowed only after 10.25.
    if (_selectedCharacterItem != null && Time.time > _lastPokeTime + _TIME_BETWEEN_POKES)
    {
      _selectedCharacterItem.Poke();
      _PlaySelectAudio(_user);
      _lastPokeTime = Time.time;
    }
  }

  protected override void _UpdateView()
  {
    if( _initialised )
    {
      _signInLabel.SetActive( !signedIn );
      _joinGraphic.SetActive( signedIn && !joined );

      _rightArrow.SetActive( !selected );
      _leftArrow.SetActive( !selected );

      _characterPanel.SetActive( joined );
      _characterScrollPanel.visible = joined;
      _characterScrollPanel.enabled = joined && !selected;
      if( _characterScrollPanel != null )
      {
        _characterScrollPanel.controllerIds = new List<string> { controllerID };
      }

      if( _selectedCharacterItem != null )
      {
        _selectedCharacterItem.SetReady( selected );      
      }

      // The keyboard slot uses profile 0. A slot with no device shows a connect prompt. Otherwise
      // the device's named profile is used, falling back to profile 0.
      if( _controller == ControllerManager.instance.GetKeyboardSlot() )
      {
        InputViewProfile profile = InputViewManager.instance.GetInputViewProfile( 0 );
        _joinLabel.text = LanguageManager.instance.GetById("PLAYER_SLOT_JOIN", profile.GetTextReplacements() );
      }
      else if ( ControllerManager.instance.inputDevices[_controller] == null )
      {
        _joinLabel.text = LanguageManager.Gets( "PLAYER_SELECT_CONNECT_CONTROLLER" );
      }
      else
      {
        InputDevice device = ControllerManager.instance.inputDevices[_controller];
        InputViewProfile profile = null;
        if( device != null )
        {
          profile = InputViewManager.instance.GetInputViewProfile( device.Name, true );
        }
        if( profile == null )
        {
          profile = InputViewManager.instance.GetInputViewProfile( 0 );
        }
        _joinLabel.text = LanguageManager.instance.GetById("PLAYER_SLOT_JOIN", profile.GetTextReplacements() );
      }
    }
  }

  private void _OnContinueGame()
  {
    if( continueGame != null )
    {
      continueGame(this);
    }
  }

  private void _OnBack()
  {
    if (back != null)
    {
      back(this);
    }
  }

  private void _OnPlayerDeselected()
  {
    if( playerDeselected != null )
    {
      playerDeselected();
    }
  }

  private void _OnPlayerJoined()
  {
    if( playerJoined != null )
    {
      playerJoined();
    }
  }

  private void _OnPlayerLeft()
  {
    if( playerLeft != null )
    {
      playerLeft();
    }
  }

  private void _HandleUserChanged(IUser user)
  {
    _UpdateView();
  }

  /// <summary>
  /// The old flags are saved before clearing so that deselected and left fire only for stages
  /// actually reached, keeping the parent's counts balanced.
  /// </summary>
  private void _HandleUserRemoved(IUser user)
  {
    if (_user != null && _user == user)
    {
      bool wasSelected = selected;
      bool wasJoined = joined;
      signedIn = false;
      joined = false;
      selected = false;
      _user = null;
      _UpdateView();
      if (wasSelected)
      {
        _OnPlayerDeselected();
      }
      if (wasJoined)
      {
        _OnPlayerLeft();
      }
    }
  }

  protected override void _HandleCharacterSelected(SelectModel obj, int index,  string controllerId)
  {
    // A repeated selection while already selected is ignored, so the active count is not raised
    // twice.
    if (!selected)
    {
      _selectedCharacter = obj as CharacterModel;

      selected = true;

      UpdateUser();
      _PlaySelectAudio(_user);
      _currentPlayerReadyAnimator.Play(MOVE_IN);
      _OnCharacterSelected();
    }
  }

  /// <summary>
  /// Changing the id clears selected and joined without raising events, and points the panel at the
  /// new controller.
  /// </summary>
  protected override void _SetControllerId( string value )
  {
    if( _controllerId != value )
    {
      base._SetControllerId( value );

      if( _characterScrollPanel != null )
      {
        _characterScrollPanel.controllerIds = new List<string> { value };
      }

      selected = false;
      joined = false;
    }
  }

  /// <summary>
  /// The keyboard slot always reports "KEYBOARD", whatever id was stored.
  /// </summary>
  protected override string _GetControllerId()
  {
    if( _controller == ControllerManager.instance.GetKeyboardSlot() )
    {
      return "KEYBOARD";
    }
    else
    {
      return _controllerId;
    }
  }

  #region ICleanup implementation
  void ICleanup.Cleanup()
  {
    Cleanup();
  }
  #endregion

}

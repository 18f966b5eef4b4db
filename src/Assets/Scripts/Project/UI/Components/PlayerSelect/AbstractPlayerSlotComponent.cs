/*
 * Base class for a character picker bound to one controller. Init clears any earlier setup and
 * builds one CharacterModel per id in the character manager's available list. It wraps them in a
 * horizontal ScrollPanelComponent that listens only to this controller. The panel's change,
 * selected, mouse-over and move events go to handlers; the change and select handlers are virtual
 * for subclasses. Every change caches the current item renderer and its ready and waiting
 * animators. Returning from the DLC store rebuilds the panel from the current available list.
 * Cleanup and Disable both detach from the store event, and Cleanup also releases the panel and
 * the cached item.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public abstract class AbstractPlayerSlotComponent
{
  public event Action characterSelected;
  public event Action mouseOver;

  /// <summary>
  /// Reads and writes go through a virtual pair, so subclasses can change how the id is stored and
  /// reported.
  /// </summary>
  public string controllerID
  {
    get
    {
      return _GetControllerId();
    }
    set
    {
      _SetControllerId(value);
    }
  }

  protected List<SelectModel> _availableCharacters;

  protected ScrollPanelComponent _characterScrollPanel;
  protected CharacterModel _selectedCharacter;
  protected CharacterScrollPanelItemRenderer _selectedCharacterItem;

  protected GameObject _characterPanel;
  protected GameObject _rightArrow;
  protected GameObject _leftArrow;

  /// <summary>
  /// Index into _availableCharacters, which follows the character manager's available list. It
  /// survives re-inits and store returns, so the panel reopens on the same character.
  /// </summary>
  protected int _selectedCharacterIndex;

  protected string _controllerId;

  protected const string MOVE_OUT = "MoveOut";
  protected const string MOVE_IN = "MoveIn";

  /// <summary>
  /// Passed to the scroll panel as the gap between character items.
  /// </summary>
  private int _horizontalSpacing;

  protected int _wizardId;
  protected Animator _currentPlayerWaitingAnimator;
  protected Animator _currentPlayerReadyAnimator;
  protected bool _initialised;

  public AbstractPlayerSlotComponent( int horizontalSpacing )
  {
    _horizontalSpacing = horizontalSpacing;
    _selectedCharacterIndex = 0;
  }

  /// <summary>
  /// Cleanup runs first so a repeated Init does not subscribe to the store event twice.
  /// controllerID is set before the panel is built because the panel's controller list is taken
  /// from _controllerId. _Init runs last, after _initialised is true, so a subclass's view update
  /// can run.
  /// </summary>
  public void Init( GameObject skin, string controllerIdIn, int wizardID)
  {
    Cleanup();
    
    _availableCharacters = new List<SelectModel>();
    _wizardId = wizardID;

    _characterPanel = WBTools.FindChildByName(skin, "CharacterPanel");
    _rightArrow = WBTools.FindChildByName(_characterPanel, "ArrowNext");
    _leftArrow = WBTools.FindChildByName(_characterPanel, "ArrowPrevious");

    controllerID = controllerIdIn;

    // Example: with available ids [3, 7, 9] and wizardID 7, the index becomes 1. With -1 or an id
    // not in the list, the index keeps its current value, which is 0 on first use.
    if ( _wizardId >= 0 && CharacterManager.instance.availableCharacters.Contains( _wizardId ) )
    {
      _selectedCharacterIndex = CharacterManager.instance.availableCharacters.IndexOf( _wizardId );
    }
    _InitCharacterPanel();
    DLCManager.instance.returnFromStore += _HandleReturnFromStore;

    _initialised = true;

    _Init( skin );
  }

  protected virtual void _Init( GameObject skin )
  { 
  }

  protected virtual void _Cleanup()
  {
  }

  public void SelectCurrent( string controller )
  {
    _characterScrollPanel.SelectCurrent( controller );
  }

  public void Disable()
  {
    if ( DLCManager.exists )
    {
      DLCManager.instance.returnFromStore -= _HandleReturnFromStore;
    }
  }

  /// <summary>
  /// The subclass hook runs first, while the scroll panel and cached item still exist.
  /// </summary>
  public void Cleanup()
  {
    _Cleanup();

    _CleanupCharacterScrollPanel();
    _initialised = false;

    if( _selectedCharacterItem != null )
    {
      _selectedCharacterItem.Cleanup();
      _selectedCharacterItem = null;
    }

    if ( DLCManager.exists )
    {
      DLCManager.instance.returnFromStore -= _HandleReturnFromStore;
    }
  }

  private void _CleanupCharacterScrollPanel()
  {
    if( _characterScrollPanel != null )
    {
      _characterScrollPanel.selected -= _HandleCharacterSelected;
      _characterScrollPanel.mouseOver -= _HandleScrollPanelMouseOver;
      _characterScrollPanel.change -= _HandleCharacterChanged;
      _characterScrollPanel.scrollMove -= _HandleScrollMoved;
      _characterScrollPanel.Cleanup();
      _characterScrollPanel = null;
    }
  }
  public CharacterModel GetCharacterModel()
  {
    return _selectedCharacter;
  }

  protected void _OnCharacterSelected()
  {
    if( characterSelected != null )
    {
      characterSelected();
    }
  }

  protected virtual void _UpdateView()
  { 
  }

  /// <summary>
  /// Does nothing for a null user. Otherwise it picks a random "CHEER" line for the wizard at the
  /// current index and plays it through that user's controller audio effect.
  /// </summary>
  protected void _PlaySelectAudio( IUser user )
  {
    if ( user != null )
    {
      int wizardId = ((CharacterModel)_availableCharacters[_selectedCharacterIndex]).wizardId;
      SpeechAudioStruct audioStruct = SpeechAudioManager.instance.GetRandomSpeechAudio( "CHEER", wizardId );
      PS4ControllerAudioEffect sfxCharacterCheer = new PS4ControllerAudioEffect( audioStruct.resource, audioStruct.volume, audioStruct.pitch );
      sfxCharacterCheer.SetUser( user );
      sfxCharacterCheer.Start();
    }
  }

  private void _InitCharacterPanel()
  {
    foreach( int wizId in CharacterManager.instance.availableCharacters )
    {
      CharacterModel characterModel = new CharacterModel( wizId );
      _availableCharacters.Add( characterModel );
    }
    
    // The panel opens at _selectedCharacterIndex and reacts only to this slot's controller id.
    _characterScrollPanel = new ScrollPanelComponent( _characterPanel,
                                                      _availableCharacters,
                                                      typeof( CharacterScrollPanelItemRenderer ),
                                                      InputActionManager.instance.inputLayer,
                                                      _selectedCharacterIndex,
                                                      new List<string>{ _controllerId },
                                                      "HORIZONTAL" ,
                                                      _horizontalSpacing );

    if ( _availableCharacters != null )
    {
      // Called by hand because the panel's events are not attached yet. This caches the current
      // item and animators before any input arrives.
      _HandleCharacterChanged( _availableCharacters[_selectedCharacterIndex], _selectedCharacterIndex );
    }

    _characterScrollPanel.change += _HandleCharacterChanged;
    _characterScrollPanel.selected += _HandleCharacterSelected;
    _characterScrollPanel.mouseOver += _HandleScrollPanelMouseOver;
    _characterScrollPanel.scrollMove += _HandleScrollMoved;
  }

  private void _OnMouseOver()
  {
    if( mouseOver != null )
    {
      mouseOver();
    }
  }

  private void _HandleScrollPanelMouseOver()
  {
    _OnMouseOver();
  }

  protected virtual void _HandleCharacterSelected( SelectModel arg1, int arg2, string arg3 )
  {
  }

  private void _HandleScrollMoved()
  {
    AbstractBricksStateController.PlayMenuSelectSound();
  }

  /// <summary>
  /// Stores the new index and, once the panel exists, caches its current renderer and the wizard
  /// animators under that renderer's PlayerReady and PlayerWaiting children.
  /// </summary>
  protected virtual void _HandleCharacterChanged( SelectModel obj, int index )
  {
    _selectedCharacterIndex = index;

    if ( _characterScrollPanel != null )
    {
      _selectedCharacterItem = _characterScrollPanel.GetCurrentItemRenderer() as CharacterScrollPanelItemRenderer;
      _currentPlayerReadyAnimator = WBTools.FindChildByName(_selectedCharacterItem.skin, "PlayerReady/Wizard").GetComponent<Animator>();
      _currentPlayerWaitingAnimator = WBTools.FindChildByName(_selectedCharacterItem.skin, "PlayerWaiting/Wizard").GetComponent<Animator>();
    }
  }

  /// <summary>
  /// The list is cleared first because _InitCharacterPanel appends to it. The panel object is
  /// reactivated because a subclass view may have hidden it.
  /// </summary>
  private void _HandleReturnFromStore()
  {
    _availableCharacters.Clear();
    _CleanupCharacterScrollPanel();
    _characterPanel.SetActive( true );
    _InitCharacterPanel();
  }

  protected virtual void _SetControllerId( string value )
  {
    _controllerId = value;
  }

  protected virtual string _GetControllerId()
  {
    return _controllerId;
  }
}

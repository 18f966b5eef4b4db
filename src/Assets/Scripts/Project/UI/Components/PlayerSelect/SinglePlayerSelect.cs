/*
 * Single-player character picker. The waiting panels of all items stay visible with the mask
 * material. acceptInput switches between browsing and a locked-in choice. Selecting a character
 * turns input off: this hides the arrows and highlight, plays the cheer and the ready animation,
 * and then raises characterSelected. Setting acceptInput back to true reverses this.
 */
using UnityEngine;
using System.Collections.Generic;

public class SinglePlayerSelect : AbstractPlayerSlotComponent
{
  private GameObject _selectedHighlight;
  private Animator _wizardAnimator;

  private const int _HORIZONTAL_SPACING = 400;

  private Material _material;

  public SinglePlayerSelect() : base( _HORIZONTAL_SPACING )
  {
    _selectedCharacterIndex = 0;
  }

  public bool acceptInput
  {
    get
    {
      return _characterScrollPanel.enabled;
    }
    set
    {
      _SetAcceptInput( value );
    }
  }

  public bool tweenActive
  {
    get
    {
      return _characterScrollPanel.tweenActive;
    }
  }

  protected override void _Init( GameObject skin )
  {
    _selectedHighlight = WBTools.FindChildByName( _characterPanel, "Selected" );
    _material = (Material)ResourceManager.instance.GetRawByName( "SINGLE_PLAYER_SELECT_MASK_MATERIAL" );
    _characterScrollPanel.enabled = true;
    _UpdateView();
  }

  /// <summary>
  /// Applied to every renderer, and run again after each character change.
  /// </summary>
  protected override void _UpdateView()
  { 
    List<ScrollPanelItemRenderer> renderers = _characterScrollPanel.GetItemRenderers();
    foreach( ScrollPanelItemRenderer item in renderers )
    {
      CharacterScrollPanelItemRenderer charRender = item as CharacterScrollPanelItemRenderer;
      charRender.SetWaitingPanel(true);
      charRender.SetMaterial(_material);
    }
  }

  protected override void _HandleCharacterChanged( SelectModel obj, int index )
  {
    base._HandleCharacterChanged( obj, index );

    // The current character follows browsing, not only confirmed selections.
    _selectedCharacter = obj as CharacterModel;
    _UpdateView();
  }

  protected override void _HandleCharacterSelected( SelectModel obj, int index, string controller )
  {
    acceptInput = false;
    _OnCharacterSelected();
  }

  private void _SetAcceptInput( bool value )
  {
    // Acts only on a real change, so the animations and cheer are not replayed.
    if ( _characterScrollPanel.enabled != value )
    {
      _characterScrollPanel.enabled = value;
      _rightArrow.SetActive( value );
      _leftArrow.SetActive( value );
      _selectedHighlight.SetActive( value );
      if( value )
      {
        _selectedCharacterItem.SetReady( false );
        _currentPlayerWaitingAnimator.Play(MOVE_OUT);
      }
      else
      {
        // The cheer plays through the user signed in on the stored controller id.
        _PlaySelectAudio( UserManager.instance.GetUserByControllerId( _controllerId ) );
        _selectedCharacterItem.SetReady( true );
        _currentPlayerReadyAnimator.Play(MOVE_IN);
      }
    }
  }
}

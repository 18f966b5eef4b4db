/*
 * Scroll-panel item for one character. The constructor instantiates the prefab named after the
 * wizard id, caches its PlayerReady and PlayerWaiting children and starts in the waiting look.
 * SetReady swaps which child is active, and Poke fires a random poke trigger on the ready wizard's
 * animator. The last two methods change the waiting child's panel and its image materials.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CharacterScrollPanelItemRenderer : ScrollPanelItemRenderer
{
  private GameObject _readyObject;
  private GameObject _waitingObject;
  private Animator _wizardAnimator;
  
  public CharacterScrollPanelItemRenderer(SelectModel selectModelIn) : base (selectModelIn)
  {
    CharacterModel charModel = (CharacterModel)selectModelIn;
    // Example: wizard id 3 instantiates "CHARACTER_SELECT_ITEM_3".
    skin = ResourceManager.instance.InstantiateByName("CHARACTER_SELECT_ITEM_" + charModel.wizardId);
    
    _readyObject = WBTools.FindChildByName(skin, "PlayerReady");
    _waitingObject = WBTools.FindChildByName(skin, "PlayerWaiting");
    _wizardAnimator = WBTools.FindChildByName(_readyObject, "Wizard").GetComponent<Animator>();
    
    SetReady(false);
  }

  public void SetReady(bool value)
  {
    _readyObject.SetActive(value);
    _waitingObject.SetActive(!value);
  }

  public void Poke()
  {
    if ( _wizardAnimator != null )
    {
      string[] possibleTriggers = new string[] { "Poke01", "Poke02" };

      // The integer Random.Range excludes its upper bound, so this picks index 0 or 1.
      _wizardAnimator.SetTrigger(possibleTriggers[UnityEngine.Random.Range(0,possibleTriggers.Length)]);
    }
  }

  public void SetWaitingPanel(bool value)
  {
    GameObject panelObject = WBTools.FindChildByName(_waitingObject, "Panel");
    panelObject.SetActive(value);
  }

  /// <summary>
  /// Walks the whole waiting subtree and replaces the material only on children that have a UI
  /// Image.
  /// </summary>
  public void SetMaterial(Material material)
  {
    List<GameObject> children = new List<GameObject>();
    children = WBTools.GetAllChildGameObjectsRecursive(_waitingObject);
    foreach (GameObject child in children)
    {
      UnityEngine.UI.Image img = child.GetComponent<UnityEngine.UI.Image> ();
      if(img != null)
      {
        img.material = material;
      }
    }
  }
}

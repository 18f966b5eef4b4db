/*
 * Spell caster for networked play: light spells are cast at SELF on this machine, while non-light
 * spells are sent as a network message naming the caster's net player and the spell. On receipt
 * the sender's controller is looked up in the map from SetNetPlayerGameControllers, and the spell
 * is cast through the base logic with effects added only to LocalGameController instances.
 * SetNetPlayerGameControllers must be called before a message arrives, and Cleanup unhooks and
 * disposes the message helper.
 */
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Collections.Generic;

public class OnlineSpellCaster : AbstractSpellCaster {
    private NetworkMessageHelper<PlayerStringMessage> _spellMessageHelper;
    private Dictionary<NetPlayer, AbstractGameController> _netPlayerGameControllers;
    
    public OnlineSpellCaster() {
        // The handler is subscribed at construction, so messages can arrive as soon as the caster
        // exists.
        _spellMessageHelper = new NetworkMessageHelper<PlayerStringMessage>(104, true);
        _spellMessageHelper.receiveMessage += _HandleReceivedSpellMessage;
    }
    
    public override void Cleanup() {
        if (_spellMessageHelper != null) {
            _spellMessageHelper.receiveMessage -= _HandleReceivedSpellMessage;
            _spellMessageHelper.Cleanup();
            _spellMessageHelper = null;
        }
    }

    public void SetNetPlayerGameControllers(Dictionary<NetPlayer, AbstractGameController> netPlayerGameControllers) {
        _netPlayerGameControllers = netPlayerGameControllers;
    }
    
    protected override string _GetTarget(AbstractSpell spell) {
        if(!spell.light) {
            return "OTHERS";
        }

        return "SELF";
    }
    
    protected override void _CastSpell(string spellName, AbstractGameController castingGameController, List<AbstractGameController> filteredGameControllers=null) {
        AbstractSpell spell = SpellManager.instance.GetSpell(spellName);
        string cast_target = _GetTarget(spell);
        
        // SELF casts skip the network and only touch this machine's registered controllers.
        if(cast_target == "SELF") {
            base._CastSpell(spellName, castingGameController);
        }
        else {
            // The receiving side identifies the caster by this net player.
            NetPlayer castingNetPlayer = NetPlayer.GetLocalPlayerById(castingGameController.id);
            PlayerStringMessage msg = new PlayerStringMessage(castingNetPlayer, spellName);
            Debug.Log("Start casting spell " + spellName + " message: " + msg);

            // This method applies no effects itself; effects come from a received message handled
            // by _HandleReceivedSpellMessage.
            _spellMessageHelper.Send(msg);
        }
    }

    private void _HandleReceivedSpellMessage(MessageBase msg) {
        PlayerStringMessage playerStringMsg = (PlayerStringMessage)msg;
        string spellName = playerStringMsg.value;
        
        // Messages from players missing from the map are ignored.
        if(_netPlayerGameControllers.ContainsKey(playerStringMsg.player)) {
            AbstractGameController castingGameController = _netPlayerGameControllers[playerStringMsg.player];

            List<AbstractGameController> localGameControllers = new List<AbstractGameController>();
            foreach (AbstractGameController gameController in _gameControllers) {
                if (gameController is LocalGameController) {
                    localGameControllers.Add(gameController);
                }
            }

            Debug.Log("Cast spell " + spellName + " by net player with id " + playerStringMsg.player.netId + " localGameControllers: " + localGameControllers.Count);

            // Cloning and linking run across all registered controllers, but only local ones get
            // AddSpellEffect, so each machine applies effects to its own players.
            base._CastSpell(spellName, castingGameController, localGameControllers);
        }

    }
}

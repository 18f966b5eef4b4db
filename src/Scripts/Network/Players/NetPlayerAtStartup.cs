using System;

/// <summary>
/// What an online game knew of a player when it started (name, wizard, level, ELO score, Steam id), kept for the
/// popups that show all players of the match, also after a player has left. While the player is there its values
/// are followed; <see cref="connected"/> turns false when it leaves.
/// </summary>
public class NetPlayerAtStartup : ICleanup
{
	public event Action<NetPlayerAtStartup> change;

	public NetPlayer player { get; private set; }
	public uint netId { get; private set; }
	public string id { get; private set; }
	public bool isLocalPlayer { get; private set; }
	public string username { get; private set; }
	public int wizardId { get; private set; }
	public int level { get; private set; }
	public int eloScore { get; private set; }
	public ulong steamId { get; private set; }
	public bool connected { get; private set; }

	public NetPlayerAtStartup(NetPlayer playerIn)
	{
		player = playerIn;
		netId = player.netId.Value;
		id = player.id;
		isLocalPlayer = player.isLocalPlayer;
		connected = !player.destroying;

		_CopyValues();

		player.usernameChange += _HandlePlayerChanged;
		player.levelChanged += _HandlePlayerChanged;
		player.wizardIdChange += _HandlePlayerChanged;
		player.steamIdChanged += _HandlePlayerChanged;
		NetPlayer.destroy += _HandlePlayerDestroyed;
	}

	public void Cleanup()
	{
		NetPlayer.destroy -= _HandlePlayerDestroyed;
		_RemovePlayerListeners();
	}

	private void _RemovePlayerListeners()
	{
		if (player != null)
		{
			player.usernameChange -= _HandlePlayerChanged;
			player.levelChanged -= _HandlePlayerChanged;
			player.wizardIdChange -= _HandlePlayerChanged;
			player.steamIdChanged -= _HandlePlayerChanged;
		}
	}

	private void _CopyValues()
	{
		username = player.username;
		wizardId = player.wizardId;
		level = player.level;
		eloScore = player.eloScore;
		steamId = player.steamId;
	}

	private void _OnChange()
	{
		if (change != null)
		{
			change(this);
		}
	}

	private void _HandlePlayerChanged()
	{
		if (player != null && connected)
		{
			_CopyValues();
			_OnChange();
		}
	}

	private void _HandlePlayerDestroyed(NetPlayer destroyedPlayer)
	{
		if (destroyedPlayer == player && connected)
		{
			connected = false;
			_RemovePlayerListeners();
			player = null;
			_OnChange();
		}
	}
}

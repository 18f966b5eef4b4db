public interface INetPlayerInjectable : IInjectable
{
	void SetNetPlayer(NetPlayer netPlayer);
}

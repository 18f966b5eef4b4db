public interface IUserInjectable : IInjectable
{
    void SetUser(IUser user);
}

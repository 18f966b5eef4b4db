using System;

public interface ITrigger
{
    event Action<string> trigger;
}

/// <summary>
/// Hands an injector to an effect. A compound that handles injection stores the injector, and
/// otherwise each sub-effect is injected recursively; the effect itself is then injected if it is
/// IInjectable. Inject covers only that last step, for any object.
/// </summary>
public class InjectionUtil
{
		public static void InjectEffect(IInjector injector, AbstractEffect effect)
		{
			//Make sure to inject any sub-effect in the case of a compound effect
			if(effect is AbstractCompoundEffect)
			{
				if(((AbstractCompoundEffect)effect).handleInjection)
				{
					((AbstractCompoundEffect)effect).AddInjector(injector);
				}
				else
				{
					foreach(AbstractEffect subEffect in ((AbstractCompoundEffect)effect).effects)
					{
						InjectEffect(injector,subEffect);
					}
				}
			}
			
			//Injection
			if(effect is IInjectable)
			{
				injector.Inject(effect as IInjectable);
			}
		}

		public static void Inject(IInjector injector, object obj)
		{
				if(obj is IInjectable)
				{
						injector.Inject(obj as IInjectable);
				}
		}
}

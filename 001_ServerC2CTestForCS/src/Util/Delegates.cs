/*
 * Delegate shapes for callbacks: void with zero, one or three arguments, or one that returns a
 * value.
 */
namespace Util
{
	public delegate void DelegateVoid0Param();

	public delegate void DelegateVoid1Param<T>(T param1);

	public delegate void DelegateVoid3Param<T1, T2, T3>(T1 param1, T2 param2, T3 param3);

	public delegate R DelegateReturn0Param<R>();
}

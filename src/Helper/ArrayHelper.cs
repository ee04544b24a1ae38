using System;

namespace DrateRio.Helper
{
	/// <summary>
	/// 数组辅助方法
	/// </summary>
	public static class ArrayHelper
	{
		/// <summary>
		/// 对数组中的每一项执行action
		/// </summary>
		public static void Foreach<T>(T[] array, Action<T> action)
		{
			foreach (T item in array)
				action(item);
		}
	}
}

/*
 * Random helpers: a pass/fail roll against a 0–1 rate, a weighted pick where each item's GetPow is
 * its weight, and picking a given number of distinct positions from a list without repeats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Utility
{
	public class ProbabilityTool
	{
		/// <summary>
		/// 判定
		/// </summary>
		/// <param name="successRate"></param>
		/// <returns></returns>
		public static bool Simulation(float successRate)
		{
			// successRate is a 0–1 fraction scaled to percent: 0.25 succeeds when the roll is
			// below 25; rates above 1 always succeed and 0 or below never do.
			return UnityEngine.Random.Range(0f, 100f) < successRate * 100f;
		}
		
		/// <summary>
		/// 根据概率随机选取，传入的数据是会按照Pow的数值进行百分比划分，Pow值为权重因子
		/// </summary>
		public static T ChooseData<T>(IList<T> probs) where T : IProbChooseable
		{
			//empty case
			if(null == probs || probs.Count == 0)
				throw new Exception("随机时发生异常，参数为空");
			
			var totalPow = 0f;
			foreach (var prob in probs)
			{
				totalPow += prob.GetPow();
			}
			
			// Example: weights 1 and 3 give a total of 4; a roll of 2.5 is not below 1, drops to
			// 1.5, and 1.5 < 3 picks the second item.
			float random = UnityEngine.Random.value * totalPow;
			for (int i = 0; i < probs.Count; i++)
			{
				var prePow = probs[i].GetPow();
				if (random < prePow)
				{
					return probs[i];
				}
				
				random -= prePow;
			}
			//意外改为随机到最后一个
			return probs[probs.Count - 1];
		}
		
		/// <summary>
		/// 外部筛选，筛选有限个数范围内的
		/// </summary>
		/// <param name="list"></param>
		/// <param name="needCount"></param>
		/// <typeparam name="T"></typeparam>
		public static List<T> RandSelect<T>(IList<T> list, int needCount)
		{
			// When the list has no more items than needed, a copy of all of them is returned in
			// original order, or null for a null list.
			if(null == list || list.Count <= needCount)
				return null == list? null : list.ToList();

			var result = new List<T>();
			var extract_list = list.ToList();
			while (result.Count < needCount)
			{
				if (extract_list.Count == 0)
					throw new Exception("Rand Fail");
				
				int randIndex = UnityEngine.Random.Range(0, extract_list.Count);
				
				var pick = extract_list[randIndex];
				result.Add(pick);
				// Remove drops the first equal item, so with duplicate values it may remove a
				// different position than the one picked, though the list still shrinks by one
				// each pass.
				extract_list.Remove(pick);
			}

			return result;
		}
	}
}

/*
 * Checks GameObjectPool: CreatePool builds inactive copies of a prefab under a scene object named
 * Zzz_GameObjectPool, and TryAcquire hands them out. Return deactivates a copy and puts it back
 * there. A per-prefab limit, from a GameObjectPoolLimit component or from LimitPool, caps how many
 * copies exist.
 */
using Renvefen.Framework;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests.Framework
{
	public class PoolTests : FrameworkTest
	{
		static GameObject Prefab(int _limit = 0)
		{
			GameObject prefab = PlayerLoop.CreatePrefab("Bowl");
			// A limit of 0 adds no limit component, so the prefab stays uncapped.
			if (_limit > 0)
				Set(prefab.AddComponent<GameObjectPoolLimit>(), "m_MaxCount", _limit);
			return prefab;
		}

		static Transform Pool
		{
			get { return GameObject.Find("Zzz_GameObjectPool").transform; }
		}

		[Fact]
		public void PoolCreatesHandsOutAndTakesBackInstances()
		{
			GameObject prefab = Prefab();
			GameObjectPool.CreatePool(prefab, 3);
			Assert.Equal(3, Pool.childCount);
			GameObject bowl = GameObjectPool.TryAcquire(prefab);
			Assert.NotSame(prefab, bowl);
			Assert.False(bowl.activeSelf);
			bowl.SetActive(true);
			bowl.transform.SetParent(null);
			GameObjectPool.Return(bowl);
			Assert.False(bowl.activeSelf);
			Assert.Same(Pool, bowl.transform.parent);
			Assert.Same(bowl, GameObjectPool.TryAcquire(prefab));
			// Acquiring does not move the copy out of the pool object, so the three copies built
			// are still its children.
			Assert.Equal(3, Pool.childCount);
		}

		[Fact]
		public void PoolLimitCapsTheInstancesOfItsPrefab()
		{
			GameObject prefab = Prefab(2);
			GameObjectPool.CreatePool(prefab, 5);
			GameObject first = GameObjectPool.TryAcquire(prefab);
			Assert.NotNull(GameObjectPool.TryAcquire(prefab));
			// Both allowed copies are out, so a third acquire gets null rather than a new copy.
			Assert.Null(GameObjectPool.TryAcquire(prefab));
			GameObjectPool.Return(first);
			Assert.Same(first, GameObjectPool.TryAcquire(prefab));
			Assert.Equal(2, Pool.childCount);

			// a limit set in code caps as the prefab's own does
			GameObject plate = Prefab();
			GameObjectPool.LimitPool(plate, 1);
			GameObjectPool.CreatePool(plate, 3);
			// Two bowls plus one plate: the limit of 1 set in code held against the 3 asked for.
			Assert.Equal(3, Pool.childCount);
		}
	}
}

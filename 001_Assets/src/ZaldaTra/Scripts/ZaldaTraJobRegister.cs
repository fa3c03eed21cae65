/*
 * Holds callbacks that wait for service replies, keyed by service id, in two stages. registJob
 * stores a callback with its registration time in milliseconds in the first table. moveJob shifts
 * an entry to the second table once its first callback is done. getJob and deleteJob read and
 * remove entries in the first table, and their 2 forms in the second. A single shared instance is
 * created lazily under a lock.
 */
using System;
using System.Collections.Generic;

namespace ZaldaTra
{
	//serviceId 별로 콜백 대기중인 요청(job)을 보관함.
	public class ZaldaTraJobRegister
	{
		#region "Singleton"
		static ZaldaTraJobRegister instance = null;
		static readonly object padlock = new object();
		public static ZaldaTraJobRegister Instance
		{
			get
			{
				// The lock ensures only one instance is created even if threads reach this getter
				// at the same time.
				lock (padlock)
				{
					if (instance == null)
					{
						instance = new ZaldaTraJobRegister();
					}

					return instance;
				}
			}
		}
		#endregion

		//첫번째 콜백 대기
		Dictionary< String, LGAction> mJobs = new Dictionary< String, LGAction>();
		//Dual Callback 서비스의 두번째 콜백 대기
		Dictionary< String, LGAction> mJobs2 = new Dictionary< String, LGAction>();

		private ZaldaTraJobRegister()
		{
		}

		public bool isAvailableServiceId( String aServiceId )
		{
			// Checks only the first table, so an id that waits in the second table still counts as
			// available.
			return !mJobs.ContainsKey( aServiceId );
		}

		public LGAction registJob( String aServiceId, Action< String> aCallbackAction )
		{
			LGAction action = new LGAction();
			action.actionObject = aCallbackAction;
			// Milliseconds counted from DateTime's zero point, in local time.
			action.registTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;

			// The indexer replaces an existing job with the same id instead of throwing.
			mJobs[ aServiceId ] = action;
			return action;
		}

		public LGAction getJob( String aServiceId )
		{
			LGAction action;
			// When the id is absent, TryGetValue leaves the default LGAction, and that value is
			// what gets returned.
			mJobs.TryGetValue( aServiceId, out action );
			return action;
		}

		public LGAction getJob2( String aServiceId )
		{
			LGAction action;
			mJobs2.TryGetValue( aServiceId, out action );
			return action;
		}

		public void deleteJob( String aServiceId )
		{
			mJobs.Remove( aServiceId );
		}

		public void deleteJob2( String aServiceId )
		{
			mJobs2.Remove( aServiceId );
		}

		//첫번째 콜백이 끝난 job 을 두번째 콜백 대기로 옮김.
		public void moveJob( String aServiceId )
		{
			// Throws KeyNotFoundException if the id is not in the first table. It replaces any
			// entry already in the second table.
			mJobs2[ aServiceId ] = mJobs[ aServiceId ];
			mJobs.Remove( aServiceId );
		}

		public void deleteAllJob()
		{
			mJobs.Clear();
			mJobs2.Clear();
		}
	}
}

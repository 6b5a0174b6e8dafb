using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace Calrito.EDIC.ConfigData
{
	/// <summary>
	/// Initialisation/Cancel/Dispose-management of the background worker
	/// Declaration of several events
	/// </summary>
	public class CalritoBackgroundWorker<T> : BackgroundWorker
	{
		/// <summary>
		/// Each worker decrements the shared count once here, balancing the increment in the
		/// constructor; the instance number taken from instanceMax_ is never reused.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			lock (LockObj)
			{
				instanceCount_--;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets the internal flag to canceled state to 'true' and
		/// calls 'CancelAsync()' of base class 'BackgroundWorker'
		/// </summary>
		public virtual void Cancel()
		{
			// The flag is set under the shared lock so that the DoWork loop and CheckForStart in
			// other workers see the cancellation at once, even before CancelAsync takes effect.
			lock (LockObj)
			{
				canceled_ = true;
			}

			CancelAsync();
		}

		/// <summary>
		/// Default do-the-work instance that runs a cycle of five steps, reporting a relative progress
		/// instance of how far it has completed.
		/// </summary>
		/// <returns>returns 'true' when finished</returns>
		protected virtual bool DoTheWork()
		{
			// The default work reports 40, 50, 60, 70 and 80 percent, one second apart, above the
			// 10 to 30 range used while waiting in the queue.
			for (int i = 0; i < 5; i++)
			{
				ReportProgress(40 + i * 10);

				Thread.Sleep(1000);
			}

			return true;
		}

		/// <summary>
		/// Send finished event notification to whomever it may concern
		/// Called: AsyncOperationFinished(this, ...)
		/// </summary>
		/// <param name="sender">to whom it may concern</param>
		/// <param name="e">not yet used</param>
		protected virtual void OnOperationFinished(object sender,
		                                           EventArgs e)
		{
			EventHandler handler = AsyncOperationFinished;

			if (handler != null)
			{
				handler(this, new EventArgs());
			}
		}

		/// <summary>
		/// Default behaviour when the work DO-THE-WORK was actually done
		/// </summary>
		protected virtual void bw_Done(object sender,
		                               RunWorkerCompletedEventArgs e)
		{
			// done_ is set here as well, so the worker counts as done even when DoTheWork threw
			// and the DoWork loop ended without setting it.
			lock (LockObj)
			{
				done_ = true;
			}

			OnOperationFinished(sender, new EventArgs());
		}

		/// <summary>
		/// Contains the do-all-the-work guard loop, which switches switches between
		/// waiting, running and sleeping, depending on the result of the forwarded
		/// method DO-THE-WORK().
		/// </summary>
		protected virtual void bw_DoWork(object sender,
		                                 DoWorkEventArgs e)
		{
			// While waiting, progress cycles 10 to 30 and wraps, so listeners see movement without
			// it ever passing the range DoTheWork reports in.
			int progress = 10;

			do
			{
				ReportProgress(progress++);
				if (progress > 30)
				{
					progress = 10;
				}
				if (CheckForStart())
				{
					// A BackgroundOperationException ends the job without setting done_; any other
					// exception leaves DoWork and reaches RunWorkerCompleted as an error.
					try
					{
						DoTheWork();

						lock (LockObj)
						{
							done_ = true;
						}
					}
					catch (BackgroundOperationException)
					{}

					// The loop is left after one run whether or not the work succeeded, so a job
					// never runs twice.
					break;
				}
				else
				{
					// The wait between queue checks keeps the waiting workers from spinning on the
					// shared lock.
					Thread.Sleep(99);
				}
			} while (!(IsCanceled || IsDone));

			ReportProgress(100);
		}

		/// <summary>
		/// Guard method to check if the job has to wait in a queue process,
		/// or is allowed to process already. The list of queued workers
		/// contains no double instance and the current worker has to be the
		/// list's first one.
		/// </summary>
		/// <returns>returns TRUE when we are allowed to procceed, otherwise FALSE</returns>
		protected virtual bool CheckForStart()
		{
			// Only the first entry of the list that is neither canceled nor done may run; a busy
			// or pending entry ahead of this instance blocks it, and entries that are not
			// CalritoBackgroundWorker<T> are skipped. An instance missing from the list never
			// starts.
			lock (LockObj)
			{
				foreach (T work in BackgroundWorkerList)
				{
					if (work != null)
					{
						CalritoBackgroundWorker<T> background = work as CalritoBackgroundWorker<T>;

						if (background != null)
						{
							if (background.Instance == Instance)
								return true;

							if (background.IsBusy)
								break;

							if (background.IsCanceled || background.IsDone)
							{}
							else
							{
								break;
							}
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Walks through the list of background workers
		/// </summary>
		protected virtual void PresentBackgroundWorkerListContent()
		{
			foreach (T work in BackgroundWorkerList)
			{
				if (work != null)
				{
					CalritoBackgroundWorker<T> background = work as CalritoBackgroundWorker<T>;

					if (background != null)
					{
					}
				}
			}
		}

		/// <summary>
		/// Just empty for future use
		/// </summary>
		protected virtual void bw_ProgressChanged(object sender,
		                                          ProgressChangedEventArgs e)
		{}

		/// <summary>
		/// Declare member
		/// </summary>
		protected static uint instanceCount_ = 0;
		/// <summary>
		/// instanceMax_ only grows, so each worker gets a distinct Instance number, starting at 0.
		/// </summary>
		protected static uint instanceMax_ = 0;

		/// <summary>
		/// Readonly property to identify instance of background worker
		/// </summary>
		public readonly uint Instance;

		/// <summary>
		/// Protected member to check for canceling by user
		/// </summary>
		protected bool canceled_;

		/// <summary>
		/// Protected member to check for done querying
		/// </summary>
		protected bool done_;

		/// <summary>
		/// Readonly property of canceled-by-user state
		/// </summary>
		public bool IsCanceled
		{
			get
			{
				lock (LockObj)
				{
					return canceled_;
				}
			}
		}

		/// <summary>
		/// Readonly property of done-querying state
		/// </summary>
		public bool IsDone
		{
			get
			{
				lock (LockObj)
				{
					return done_;
				}
			}
		}

		/// <summary>
		/// Static list of background worker instances
		/// </summary>
		public static List<T> BackgroundWorkerList = null;


		/// <summary>
		/// Global object for inter-task lock statements
		/// </summary>
		public static Object LockObj = new Object();

		/// <summary>
		/// Event handler for event notification
		/// </summary>
		public event EventHandler AsyncOperationFinished;

		/// <summary>
		/// Bind event handlers of 'BackgroundWorker'
		/// </summary>
		public CalritoBackgroundWorker()
		{
			// The static list is created lazily under the lock; it is shared by all workers with
			// the same T, since statics are per closed generic type.
			lock (LockObj)
			{
				instanceCount_++;
				Instance = instanceMax_++;
				if (BackgroundWorkerList == null)
				{
					BackgroundWorkerList = new List<T>();
				}
			}

			DoWork += new DoWorkEventHandler(bw_DoWork);
			ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
			RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_Done);

			// Both flags are required, because BackgroundWorker throws on CancelAsync or
			// ReportProgress when they are off.
			WorkerSupportsCancellation = true;
			WorkerReportsProgress = true;
		}
	}
}

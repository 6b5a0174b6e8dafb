using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace Calrito.EDIC.ConfigData
{
    /// <summary>
    /// This class extends the <code>BackgroundWorker</code> Class specialized for querying hardware parameters.
    /// </summary>
    public class HWParamLoader : BackgroundWorker
    {
        #region Event Interface
        /// <summary>
        /// An event that clients can use to be notified whenever the
        /// hardware parameters have been loaded.
        /// </summary>
        public event EventHandler HardwareParametersLoaded;
        #endregion

        #region Delegates & Events
        /// <summary>
        /// Invokes the HardwareParametersLoaded delegate.
        /// </summary>
        /// <param name="sender">Delegate sender.</param>
        /// <param name="e">Delegate arguments.</param>
        protected void OnHardwareParametersLoaded(Object sender, EventArgs e)
        {
            // The sender argument is ignored; subscribers always receive this loader as sender and
            // the worker's RunWorkerCompletedEventArgs: Result is true only when the parameters
            // were read, and Error holds what ended the worker.
            if (HardwareParametersLoaded != null)
                HardwareParametersLoaded(this, e);
        }
        #endregion

        #region Members
        /// <summary>
        ///  An Instance to the SDK's configuration file.
        /// </summary>
        protected EDIC edic_;
        /// <summary>
        /// Number of active instances.
        /// </summary>
        protected static uint instanceCount_ = 0;
        /// <summary>
        /// Maximum number of instances.
        /// </summary>
        protected static uint instanceMax_ = 0;
        /// <summary>
        /// Obligatory for thread safety (static synchronization base).
        /// </summary>
        public static Object LockObj = new Object();
        /// <summary>
        /// Instance deletion flag.
        /// </summary>
        protected bool canceled_ = false;
        /// <summary>
        /// Parameter readout done flag.
        /// </summary>
        protected bool done_ = false;
        /// <summary>
        /// The instance id of this instance.
        /// </summary>
        public readonly uint Instance;
        /// <summary>
        /// A list containing all loaders.
        /// </summary>
        public List<HWParamLoader> BackgroundWorkerList;
        #endregion

        #region Properties
        /// <summary>
        /// Gets an Instance to the SDK layer.
        /// </summary>
        public EDIC Edic
        {
            // Returns the reference given to the constructor; it is never replaced afterwards.
            get { return edic_; }
        }
        /// <summary>
        /// Gets a flag being set if the Instance has been removed.
        /// </summary>
        public bool IsCanceled
        {
            get
            {
                // Reads the flag under LockObj so that the worker thread and the UI thread see a
                // consistent value.
                lock (LockObj)
                {
                    return canceled_;
                }
            }
        }
        /// <summary>
        /// Gets a flag being set if the parameters have been loaded.
        /// </summary>
        public bool IsDone
        {
            get
            {
                // Read under LockObj because done_ is set on the worker thread and by the
                // completion handler.
                lock (LockObj)
                {
                    return done_;
                }
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Edic">Referenced target</param>
        public HWParamLoader(EDIC Edic)
        {
            // The instance id is taken from a counter that only ever grows, so ids stay unique and
            // rise in creation order even after loaders are disposed; instanceCount_ alone would
            // reuse values.
            lock (LockObj)
            {
                instanceCount_++;
                this.Instance = instanceMax_++;
            }
            edic_ = Edic;

            // The handlers are wired here so that every loader polls the shared queue the same
            // way; RunWorkerAsync may only be called after construction.
            DoWork += new DoWorkEventHandler(bw_DoWork);
            ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
            RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_Done);

            // Both flags must be set, or CancelAsync in Cancel and the ReportProgress calls in the
            // worker would throw InvalidOperationException.
            this.WorkerSupportsCancellation = true;
            this.WorkerReportsProgress = true;

        }
        /// <summary>
        /// Standard-Constructor (unused)
        /// </summary>
        private HWParamLoader()
        { }
        #endregion

        #region Overriddden Destructor and Disposer
        /// <summary>
        /// Virtual destructor.
        /// </summary>
        ~HWParamLoader()
        {
            // Only takes the shared lock; the instance count is decremented in Dispose, not here.
            lock (LockObj)
            {
            }

        }
        /// <summary>
        /// Destructor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            lock (LockObj)
            {
                // Only the active count goes down; instanceMax_ keeps growing, so ids of disposed
                // loaders are not handed out again.
                instanceCount_--;
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Cancels Background work (only set member flag).
        /// </summary>
        public void Cancel()
        {
            // The flag is set first so that loaders waiting behind this one stop treating it as
            // pending even before the worker notices the cancel request.
            lock (LockObj)
            {
                canceled_ = true;
            }
            this.CancelAsync();
        }
        #endregion

        #region Protected Functions

        /// <summary>
        /// Handles the task of reading out the hardware parameters.
        /// </summary>
        /// <returns>The status of the parameter reading process. TRUE, if successful.</returns>
        protected bool HandleParameterLoading()
        {
            HardwareParameter HwParams = null;
            // Progress values 60 and 80 mark the start and end of the readout, above the 10 to 30
            // band used while waiting in the queue.
            ReportProgress(60);

            // Only USBBLUE and EWLAN2 devices trigger a readout; NONE and unknown types leave
            // HwParams null, so the result is false.
            switch (edic_.HardwareParameterType)
            {
                case ConfigIF.edicconf7.HardwareParType.USBBLUE:
                    HwParams = edic_.ReloadHWParams();
                    break;
                case ConfigIF.edicconf7.HardwareParType.EWLAN2:
                    HwParams = edic_.ReloadHWParams();
                    break;
                case ConfigIF.edicconf7.HardwareParType.NONE:
                    break;
                default:
                    break;
            }
            ReportProgress(80);


            
            // done_ is set even when the readout gave no parameters, so the polling loop ends and
            // loaders queued behind this one may start.
            lock (LockObj)
            {
                done_ = true;
            }

            // Null-checked first because the NONE and default branches never assign HwParams.
            return (null != HwParams) && HwParams.Status.Equals(ConfigIF.edicconf7.Status.ERC_SUCCESS);
        }
        #endregion

        #region Event Sinks
        /// <summary>
        /// Event handler of the readout background process.
        /// </summary>
        /// <param name="sender">Calling/Sending object.</param>
        /// <param name="e">Event data.</param>
        protected void bw_Done(object sender, RunWorkerCompletedEventArgs e)
        {
            // Set again on completion so that a loader canceled or failed before
            // HandleParameterLoading still counts as done for the queue.
            lock (LockObj)
            {
                done_ = true;
            }
            OnHardwareParametersLoaded(sender, e);
        }
        /// <summary>
        /// Background process polling until no other instance ahead in the queue is reading out parameters.
        /// </summary>
        protected void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // While waiting, progress cycles 10, 11, ..., 30 and then back to 10, so a progress
            // bar keeps moving without reaching the readout range.
            int ProgVal = 10;
            bool StartWork = false;
            do
            {
                // Throws InvalidOperationException if WorkerReportsProgress were turned off.
                this.ReportProgress(ProgVal++);
                if (30 < ProgVal)
                    ProgVal = 10;
                //
                // Scan through the queue: if this instance comes first, start the readout;
                // if an instance ahead of it is still busy, wait and try again.
                //
                lock (LockObj)
                {
                    // BackgroundWorkerList must be assigned before RunWorkerAsync, or this line
                    // throws. The list order is the queue order: only the first loader that is
                    // neither finished nor canceled may read.
                    foreach (HWParamLoader HwParam in BackgroundWorkerList)
                    {
                        // Instances are matched by id, not by reference, so the list must not hold
                        // two loaders with the same id.
                        if (HwParam.Instance == this.Instance)
                        {
                            StartWork = true;
                            break;
                        }
                        else if (HwParam.IsBusy || (!HwParam.IsCanceled && !HwParam.IsDone))
                        {
                            // Some other background thread instance is running ...
                            break;
                        }
                    }
                }
                // The readout runs outside the lock, so other loaders can keep polling IsBusy,
                // IsCanceled and IsDone meanwhile.
                if (StartWork)
                {
                    StartWork = false;
                    // A failed EWLAN readout throws ErrorGettingHardwareParametersException; it is
                    // swallowed so the worker still ends, without a result, and reports 100. Other
                    // exceptions reach RunWorkerCompleted as e.Error.
                    try
                    {
                        e.Result = HandleParameterLoading();
                    }
                    catch (ErrorGettingHardwareParametersException)
                    {
                        // leave background loader...
                    }
                    // Exactly one readout attempt per loader, whatever its result.
                    break;
                }
                else
                {
                    // sleeping for a short while...
                    Thread.Sleep(99);
                }
            }
            while (!(IsCanceled || IsDone));

            // 100 is reported both after a readout and after cancellation, so listeners cannot
            // tell the two apart from progress alone.
            this.ReportProgress(100);
        }
        /// <summary>
        /// Debug Presenter for background worker queue.
        /// </summary>
        private void PresentBackgroundWorkerListContent()
        {
            // Walks the queue without producing output.
            foreach (HWParamLoader HwParam in BackgroundWorkerList)
            {

            }

        }
        /// <summary>
        /// Event handler for reporting progress changes.
        /// </summary>
        protected void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }
        #endregion
    }
}

namespace Calrito.EDIC.ConfigData
{
    /// <summary>
    /// This class posses a huge time granularity. The background thread loop will sleep some time 
    /// between one ping to the next, as well as the ping attempt itself may consume up to 1 second.
    /// </summary>
    public class NetIPConnectionTest : CalritoBackgroundWorker<NetIPConnectionTest>
    {
        /// <summary>
        /// processed results of the ping, will be available during the test
        /// can be used to be displayed on the dialog; safe to read while the background thread adds to it
        /// </summary>
        public System.Collections.Concurrent.ConcurrentQueue<string> Results = new System.Collections.Concurrent.ConcurrentQueue<string>();

        /// <summary>
        /// IP address to test
        /// </summary>
        protected System.Net.IPAddress ip_;

        /// <summary>
        /// the number of pings to send
        /// </summary>
        protected uint pingCount_ = 4;

        /// <summary>
        /// the DNS host name if used for target instead of ip_
        /// </summary>
        protected string hostName_ = "";

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="IPAddress"> IPAdrress, a byte[] with 4 elements containing
        /// the ip address</param>
        /// <param name="NumberOfPings"> the number of pings send, between 1 and 32</param>
        public NetIPConnectionTest(byte[] IPAddress, uint NumberOfPings = 4) {
            // The IPAddress constructor throws if the byte array is null; the ping count is only
            // checked afterwards.
            this.ip_ = new System.Net.IPAddress(IPAddress);
            // NumberOfPings is unsigned, so the lower test only catches zero; valid counts are
            // 1..32.
            if ((0 >= NumberOfPings) || (32 < NumberOfPings)) {
                throw new System.ArgumentOutOfRangeException("Only Ping counts from 1 to 32 accepted");
            }
            this.pingCount_ = NumberOfPings;
            // add to base class instance list, because instance now usable
            lock (LockObj) {
                BackgroundWorkerList.Add(this);
            }
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="HostName"> Host name</param>
        /// <param name="NumberOfPings"> the number of pings send, between 1 and 32</param>
        public NetIPConnectionTest(string HostName, uint NumberOfPings = 4) {
            // ip_ stays null in this constructor; DoTheWork fills it from DNS before each ping.
            this.hostName_ = HostName;
            if ((0 >= NumberOfPings) || (32 < NumberOfPings)) {
                throw new System.ArgumentOutOfRangeException("Only Ping counts from 1 to 32 accepted");
            }
            this.pingCount_ = NumberOfPings;
            // add to base class instance list, because instance now usable
            lock (LockObj) {
                BackgroundWorkerList.Add(this);
            }
        }

        /// <summary>
        /// cancels the connection test
        /// </summary>
        public override void Cancel() {
            // The message is queued before the base cancel so it appears in Results before the
            // worker stops.
            Results.Enqueue("Operation canceled.");
            base.Cancel();
        }

        /// <summary>
        /// All the work will be done in this method
        /// </summary>
        protected override bool DoTheWork() {

            System.Net.NetworkInformation.PingOptions options
              = new System.Net.NetworkInformation.PingOptions(128, true);
            System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
            byte[] data = new byte[32];
            int replyCount = 0;
            System.Collections.Generic.List<long> roundtripTimes = new System.Collections.Generic.List<long>();

            Results.Enqueue(string.Format(@"Connection check for {0} started",
                (this.ip_ != null) ? this.ip_.ToString() : this.hostName_));
            // Progress runs from 39 at start, through 40..79 per ping, to 80 when done or failed.
            ReportProgress(39);

            int nTries;
            for (nTries = 0; nTries < this.pingCount_; nTries++) {
                if (canceled_) {
                    break;
                }

                System.DateTime sendStartTime = System.DateTime.Now;
                // Deadline for the pacing wait below; TickCount wraps about every 24.9 days, which
                // this comparison does not handle.
                int noLaterThanTickCount = System.Environment.TickCount + 1000;
                // Keeps the value below 80, e.g. try 45 reports 40 + 5 = 45.
                ReportProgress(40 + ((nTries > 39) ? nTries % 40 : nTries));

                // send ping
                System.Net.NetworkInformation.PingReply reply;
                try {
                    if (!string.IsNullOrEmpty(this.hostName_)) {
                        try {
                            // The name is resolved again on every try and the first address is
                            // used; an empty address list throws and ends up in the outer catch.
                            this.ip_ = System.Net.Dns.GetHostEntry(this.hostName_).AddressList[0];
                        }
                        catch (System.Net.Sockets.SocketException e) {
                            Results.Enqueue(string.Format(@"DNS Error: {0}",e.Message));
                            ping.Dispose();
                            // A DNS failure ends the test without the statistics summary and
                            // without reporting progress 80.
                            return false;
                        }
                    }
                    reply = ping.Send(
                        this.ip_, 1000, data, options);
                }
                catch (System.Exception e) {
                    Results.Enqueue(@"Error while sending ping");
                    Results.Enqueue(e.Message);
                    ReportProgress(80);
                    ping.Dispose();
                    // Any send error ends the test at once; the statistics for earlier tries are
                    // not queued.
                    return false;
                }
                if (reply != null) {
                    switch (reply.Status) {
                        case System.Net.NetworkInformation.IPStatus.Success:
                            Results.Enqueue(string.Format(@"{0:HH':'mm':'ss'.'fff} - Reply #{1,3} after {2,4}ms",
                                sendStartTime, nTries + 1, reply.RoundtripTime));
                            replyCount++;
                            roundtripTimes.Add(reply.RoundtripTime);
                            break;
                        case System.Net.NetworkInformation.IPStatus.TimedOut:
                            Results.Enqueue(string.Format(@"{0:HH':'mm':'ss'.'fff} - Request timed out.",
                                sendStartTime));
                            break;
                        default:
                            Results.Enqueue(string.Format(@"{0:HH':'mm':'ss'.'fff} - Ping failed {1}",
                                sendStartTime, reply.Status.ToString()));
                            break;
                    }
                }
                else {
                    Results.Enqueue(string.Format(@"{0:HH':'mm':'ss'.'fff} - Ping failed for an unknown reason",
                        sendStartTime));
                }

                // wait at least 1 second between to pings
                if (System.Environment.TickCount < noLaterThanTickCount) {
                    System.Threading.Thread.Sleep(noLaterThanTickCount - System.Environment.TickCount);
                }
            }

            // summarize
            long rtsSum = 0;
            long rtsMin = 0;
            long rtsMax = 0;
            // The first reply sets both min and max so that zero is not taken as a minimum.
            for (int i = 0; i < roundtripTimes.Count; i++) {

                if( 0 == i ) {
                    rtsMin = roundtripTimes[i];
                    rtsMax = roundtripTimes[i];
                }
                else {
                    if (roundtripTimes[i] > rtsMax) {
                        rtsMax = roundtripTimes[i];
                    }

                    if( roundtripTimes[i] < rtsMin) {
                        rtsMin = roundtripTimes[i];
                    }
                }

                rtsSum += roundtripTimes[i];
            }


            Results.Enqueue(string.Format("Ping statistics for {0}:", 
                this.ip_ != null ? this.ip_.ToString() : this.hostName_));
            // nTries counts only tries actually started, so a cancel shows fewer sent packets;
            // loss uses integer division, e.g. 1 lost of 3 gives 33%.
            Results.Enqueue(string.Format("Packets: Sent = {0},  Received = {1}, Lost = {2} <{3}% loss>,",
                nTries, replyCount,nTries - replyCount, (0 < nTries) ? ((nTries-replyCount) * 100) /nTries : 0));
            Results.Enqueue(@"Approximate round trip times in milli-seconds:");
            if (0 < roundtripTimes.Count) {
                // replyCount equals roundtripTimes.Count here, so the divisor is never zero; the
                // average is truncated, e.g. 10+11 gives 10ms.
                Results.Enqueue(string.Format(@"Minimum = {0}ms, Maximum = {1}ms, Average = {2}ms", rtsMin, rtsMax, rtsSum / replyCount));
            }
            else {
                Results.Enqueue(@"- No replies for calculation -");
            }

            ReportProgress(80);
            ping.Dispose();
            return true;
        }
    }
}

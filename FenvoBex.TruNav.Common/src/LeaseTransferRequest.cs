/*
 * Request to hand a device lease to another user: the lease, the requesting user's id and name, a
 * force flag, request and response messages, the accept result and the request time.
 */
using System;

namespace FenvoBex.TruNav.Common
{
    public class LeaseTransferRequest
    {
        /// <summary>
        /// Every member is a property over a private field with no checks, so any value, null
        /// included, is accepted.
        /// </summary>
        int _id;
        LeaseDevice _leaseDevice;
        int _userId;
        string _userName;
        bool _forceTransfer;
        string _messageRequest;
        string _messageResponse;
        /// <summary>
        /// Starts at the zero value of LeaseTransferAcceptResult until assigned.
        /// </summary>
        LeaseTransferAcceptResult _transferAccepted;
        /// <summary>
        /// Defaults to DateTime.MinValue, since no constructor fills it.
        /// </summary>
        DateTime _transferRequestTime;

        public int Id
        {
            get{ return _id;}
            set{ _id = value; }
        }

        public LeaseDevice LeaseDevice
        {
            get{ return _leaseDevice; }
            set{ _leaseDevice = value; }
        }

        public int UserId
        {
            get{ return _userId; }
            set{ _userId = value; }
        }

        public string UserName
        {
            get{ return _userName;}
            set{ _userName = value; }
        }

        public bool ForceTransfer
        {
            get{ return _forceTransfer; }
            set{ _forceTransfer = value; }
        }

        public string MessageRequest
        {
            get{ return _messageRequest; }
            set{ _messageRequest = value; }
        }

        public string MessageResponse
        {
            get{ return _messageResponse; }
            set{ _messageResponse = value; }
        }

        public LeaseTransferAcceptResult TransferAccepted
        {
            get{ return _transferAccepted;}
            set{ _transferAccepted = value; }
        }

        public DateTime TransferRequestTime
        {
            get{ return _transferRequestTime;}
            set{ _transferRequestTime = value; }
        }
    }
}

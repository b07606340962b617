/*
 * Holds decoded packs in a FIFO queue between the decoder that pushes them and the callers that
 * pop them. Push, pop and clear share one lock, while packCount reads the queue without it.
 */
using System.Collections.Generic;

namespace ValnoVia.Net{

    public abstract class KPackMgr<T> where T : IKPack {

        protected Queue<T> packs;

		public abstract void PackBuffer(byte[] buffer,int offset,int length);
		
		protected int packCacheSize = 10;
		private object _lock_ = new object(); 
		
        public KPackMgr(int packCacheSize=10){
			this.packCacheSize = packCacheSize;
            packs = new Queue<T>();
        }
		
        public virtual T NullPack(){
			return default(T);
		}
		
		public virtual byte[] EncodeToSend(IKCommand cmd){
			return null;
		}
		
		public virtual IKPack DecodeByte(byte[] buffer, int offset, int length){
			return null;
		}
		
		#region inner
		public int packCount{
			get{
				return packs != null ? packs.Count : 0;
			}
		}
		
		public void ClearPack(){
			lock(_lock_){
				packs.Clear();
			}
		}
		
		public T PopPack(){
			lock(_lock_){
				if(packCount > 0){
					return packs.Dequeue();
				}
				// An empty queue yields NullPack, which is default(T) unless overridden.
				return NullPack();
			}
		}
		
	    protected void PushPack(T pack){
			lock(_lock_){
            	packs.Enqueue(pack);
			}
		}
		
		/// <summary>
		/// Moves the head pack to the tail, and on an empty queue enqueues the NullPack result.
		/// </summary>
		protected void Test(){
			T p = PopPack();
			PushPack (p);
		}
		#endregion
    }
}

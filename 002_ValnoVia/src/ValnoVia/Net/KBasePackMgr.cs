/*
 * Parses a byte stream into packs as a cycle of steps. PackBuffer appends bytes and keeps running
 * steps while enough bytes are buffered for the current step's size. The result of
 * DecodePackWithStep advances the step, and wrapping back to step 0 queues the finished pack and
 * starts a new one.
 */
using System;
using ValnoVia.Util;

namespace ValnoVia.Net {
    
    public class KBasePackMgr<T> : KPackMgr<T> where T : IKPack{

        protected KPackStatusMgr pstatusMgr;
        protected KByteStream byteStream;
        protected T curPack;

        public KBasePackMgr (int AnalyseMaxStep,Endian netEndian, int packCacheSize):base(packCacheSize)
        {
			byteStream = new KByteStream();
			byteStream.Endian = netEndian;
			
			pstatusMgr = new KPackStatusMgr();
			pstatusMgr.MaxStep = AnalyseMaxStep;
			
			// This virtual call runs an override before the derived constructor body, but after
			// the stream and step tracker exist, so the override can set step sizes.
			KPostInit();//init some params
        }

        public override void PackBuffer(byte[] buffer, int offset, int length) {
            byteStream.Write(buffer,offset,length);
			
			bool next = true;
			while(next)
			{
				next = CheckPackWithStep( pstatusMgr.CurStep );
			}
        }
		
		
        protected bool CheckPackWithStep(int step) {
			if(byteStream.ReadableSize >= pstatusMgr.GetStepSize(step) )
			{
				if(pstatusMgr.ISFirst){
                    if(curPack == null){
						curPack = Activator.CreateInstance<T>();
					}
				}
        		// A return of 0 leaves the step unchanged, so PackBuffer runs the same step again
        		// while its size is still available.
        		int nextStepPlus = DecodePackWithStep(step);
				
				if (nextStepPlus > 0)
                {
                    WillDecodeWithNextStep(nextStepPlus);
                }
				return true;
			}
			return false;
        }
		
		/// decode pack,
		/// return: 0, do not go to next step
		/// 		n, go to Nstep next
		protected virtual int DecodePackWithStep(int step){
        	return 1;
		}
		
		protected virtual void KPostInit(){
			
		}
		
        protected void WillDecodeNewPack() {
            pstatusMgr.ResetStep();
			// Boxed to object so the null test works for the generic T.
			object pack = curPack;
			if (pack != null) {
                PushPack(curPack);
                curPack = default(T);
            }
            KDebug.Log("KBasePackMgr WillDecodeNewPack null:{0}",pack==null);
        }
		 
        protected void WillDecodeWithNextStep(int n=1) {
			pstatusMgr.NextStep(n);
			if(pstatusMgr.ISFirst){
				WillDecodeNewPack();
			} 
        }
		
		/// <summary>
		/// By default this sizes the next step, so a header step can pass on the body length it
		/// just read. For example, step 0 reads 20 and sets step 1 to 20.
		/// </summary>
		protected void SetStepSize(int size, int step=-1){
			pstatusMgr.SetStepSize(size, step);
		}
    }
}

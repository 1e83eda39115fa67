/*
 * WCF proxy for the animation service contract. The binding and endpoint address come from the
 * caller. Each method passes its arguments unchanged to the ClientBase channel and returns the
 * service's byte array reply, so faults and timeouts surface as exceptions from these calls.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

using Common.Animations.Contract.AnimationService;

namespace App {
  public class AnimationServiceClient : ClientBase<IAnimationService>, IAnimationService {
                public AnimationServiceClient(Binding binding, EndpointAddress remoteAddress)
                        : base(binding, remoteAddress) {
      }

		
		public byte[] PrepareAnimationOnPNGformatting(byte[] shadowDepth, byte[] universalIdentificationBitmap)
		{
			return Channel.PrepareAnimationOnPNGformatting(shadowDepth, universalIdentificationBitmap);
		}
		
		public byte[] ReturnBitmapAnimatedElement(byte[] BitmapPaxmlBytes, byte[] ValidBitmap83Bytes)
		{
			return Channel.ReturnBitmapAnimatedElement(BitmapPaxmlBytes, ValidBitmap83Bytes);
		}
		
		public byte[] GetClassicDeviceProperties(string drive)
		{
			return Channel.GetClassicDeviceProperties(drive);
		}}
}

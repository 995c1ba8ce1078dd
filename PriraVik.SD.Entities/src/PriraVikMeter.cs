using System;

 namespace PriraVik.SD.Entities
 {
   /// <summary>
   /// PriraVikMeter
   /// </summary>
   [Serializable]
   public class PriraVikMeter
   {
     /// <summary>
     /// Gets or sets the meter number.
     /// </summary>
     /// <value>
     /// The meter number.
     /// </value>
     public string MeterNumber { get; set; }

     /// <summary>
     /// Gets or sets a value indicating whether this instance is master meter.
     /// </summary>
     /// <value>
     ///   <c>true</c> if this instance is master meter; otherwise, <c>false</c>.
     /// </value>
     public bool? IsMasterMeter { get; set; }
   }
 }

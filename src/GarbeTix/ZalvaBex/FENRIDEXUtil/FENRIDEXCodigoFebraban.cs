/*
 * Builds a 44-digit payment barcode and its typed line. The constructor stores the inputs and
 * creates the CodigoBarras holder, and CalcularCodigoBarras writes every result into that holder.
 * The parameterless constructor leaves CodigoBarras null, so the calculation would then throw.
 * DigitoModulo10 computes the check digits: it weights digits 2, 1, 2, … from the right, adds the
 * digits of each product, and returns 10 minus the sum modulo 10, or 0.
 */
using System;

namespace GarbeTix.ZalvaBex.FENRIDEXUtil
{
    public partial class FENRIDEXCodigoFebraban
    {
        public int Produto { get { return 8; } }
        public int Segmento { get { return 1; } }
        public int RealReferencia { get { return 6; } }
        public DateTime Vencimento { get; set; }
        public decimal Valor { get; set; }
        public int Parcela { get; set; }
        public int Identificacao { get; set; }
        public string NossoNumero { get; set; }
        public string CNPJ { get; set; }
        public string CampoLivre { get; set; }
        public FENRIDEXCodigoBarras CodigoBarras { get; set; }

        public FENRIDEXCodigoFebraban(decimal valor, DateTime vencimento, int identificacao, string nossoNumero, string cNPJ, int parcela, string campoLivre = null)
        {
            Valor = valor;
            Identificacao = identificacao;
            NossoNumero = nossoNumero;
            Vencimento = vencimento;
            CNPJ = cNPJ ?? throw new ArgumentNullException(nameof(cNPJ));
            CampoLivre = campoLivre;
            Parcela = parcela;
            CodigoBarras = new FENRIDEXCodigoBarras();
        }

        public FENRIDEXCodigoFebraban()
        {
        }

        ////Calculo do código de barras e da linha digitável. Regras no seguinte link. http://www.febraban.org.br/Arquivos/Manuais/layout_apresentacao_2015.pdf
        public void CalcularCodigoBarras()
        {
              // The fixed digits 816 come first. Then comes the value in cents padded to 11
              // (123.45 gives 00000012345), the identification padded to 4 (42 gives 0042), the
              // date as yyyyMMdd and NossoNumero padded to 8. That makes 34 characters, and a null
              // NossoNumero throws here.
              string strCodigoBarras = Produto.ToString().PadLeft(1, '0') +
                                       Segmento.ToString().PadLeft(1, '0') +
                                       RealReferencia.ToString().PadLeft(1, '0') +
                                       (Valor * 100).ToString("F0").PadLeft(11, '0') +
                                       Identificacao.ToString().PadLeft(4, '0') +
                                       Vencimento.ToString("yyyyMMdd").PadLeft(8, '0') + 
                                       NossoNumero.PadLeft(8, '0');

            // Zeros fill the string to 39, then a three-digit installment and a final 1 make 43.
            // If a field is longer, the string grows and Substring(3, 40) below drops its tail.
            strCodigoBarras = strCodigoBarras.PadRight(39, '0') + Parcela.ToString("000") + "1";
      
               //Dígito Geral
            CodigoBarras.DVGeral = DigitoModulo10(strCodigoBarras).ToString();

            // The general digit goes in at position 3, right after 816, giving 44 characters.
            strCodigoBarras = strCodigoBarras.Substring(0, 3) + CodigoBarras.DVGeral + strCodigoBarras.Substring(3, 40);
            
            // Transforma o código em 4 blocos de 11 digitos + dígitos verificadores
            CodigoBarras.Bloco1 = strCodigoBarras.Substring(0, 11);
            CodigoBarras.DV1 = DigitoModulo10(CodigoBarras.Bloco1).ToString();

            CodigoBarras.Bloco2 = strCodigoBarras.Substring(11, 11);
            CodigoBarras.DV2 = DigitoModulo10(CodigoBarras.Bloco2).ToString();

            CodigoBarras.Bloco3 = strCodigoBarras.Substring(22, 11);
            CodigoBarras.DV3 = DigitoModulo10(CodigoBarras.Bloco3).ToString();

            CodigoBarras.Bloco4 = strCodigoBarras.Substring(33, 11);
            CodigoBarras.DV4 = DigitoModulo10(CodigoBarras.Bloco4).ToString();

            CodigoBarras.Codigobarras = strCodigoBarras;
            // Each block appears as block-dash-digit followed by a space, including after the last
            // one.
            CodigoBarras.LinhaDigitavel = CodigoBarras.Bloco1 + "-" + CodigoBarras.DV1 + " " +
                                          CodigoBarras.Bloco2 + "-" + CodigoBarras.DV2 + " " +
                                          CodigoBarras.Bloco3 + "-" + CodigoBarras.DV3 + " " +
                                          CodigoBarras.Bloco4 + "-" + CodigoBarras.DV4 + " ";

        }
    }
}

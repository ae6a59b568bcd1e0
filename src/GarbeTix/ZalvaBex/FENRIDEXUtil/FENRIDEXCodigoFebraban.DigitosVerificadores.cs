using System;

namespace GarbeTix.ZalvaBex.FENRIDEXUtil
{
    public partial class FENRIDEXCodigoFebraban
    {
        /// Calcula o dígito verificador através do método Módulo 10. Regras no seguinte link. http://www.febraban.org.br/Arquivos/Manuais/layout_apresentacao_2015.pdf
        public static int DigitoModulo10(string numero)
        {
            //Fator de Multiplicacao
            int soma = 0; //inicializa a variavel que irá conter a soma dos produtos
            // Starting at 1, the factor flips to 2 before the rightmost digit, so weights
            // alternate 2, 1, 2 from the right.
            int fator = 1;
            for (int i = numero.Length - 1; i >= 0; i--) //Percorre a lista com relação ao número
            {
                //Inicio da verificação do fatror
                if (fator == 1)
                    fator = 2;
                else
                    fator = 1;
                //Fim da verificação do fatror

                int multi = Convert.ToInt32(numero[i].ToString()) * fator; //Realiza a multiplicação
                string multistr = multi.ToString();
                // A two-digit product adds its digits, for example 7*2=14 counts as 1+4=5.
                if (multistr.Length > 1)
                    soma += Convert.ToInt32(multistr[0].ToString()) + Convert.ToInt32(multistr[1].ToString());
                else
                    soma += multi;
            }
            //Cálculo do modulo da soma por 10
            int resto = soma % 10;
            // For example, a sum of 23 gives remainder 3 and digit 7. A multiple of 10 gives 0.
            if (resto == 0)
                return 0;
            else
                return 10 - resto;
        }

        /// <summary>
        /// Applies the weights 4,3,2,9,8,7,6,5,4,3,2 from the first digit onward, so at most 11
        /// digits are accepted. A remainder of 10 or more becomes 0. Any non-digit character throws
        /// FormatException.
        /// </summary>
        public static int DigitoModulo(string numero, int modulo)
        {
            int[] fat = { 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };

            if (numero.Length > 11)
                throw new Exception("Número não suportado pela função!");

            int soma = 0;
            for (int i = 0; i <= numero.Length - 1; i++)
            {
                soma += Convert.ToInt32(numero[i].ToString()) * fat[i];
            }

            int digito = soma % modulo;

            if (digito >= 10)
                digito = 0;

            return digito;
        }
    }
}
